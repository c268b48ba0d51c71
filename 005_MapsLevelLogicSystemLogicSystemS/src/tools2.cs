using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// 
	/// Type files of this project define a single game logic module.
	/// 
	/// You can define several LogicEntityObjects in order to link objects of this module with other entities.
	/// 
	/// Attach objects to entities via maped.
	/// 
	/// The instances of this module will be created in the following cases:
	///		* An entity (for example a static mesh) to which one of the LogicEntityObject objects is attached will be created
	///	
	/// The instances of this module will be deleted in the following cases:
	///		* An entity (for example a static mesh) to which one of the LogicEntityObject objects is attached will be deleted
	///		
	/// </summary>
	public class tools2 : LogicEntityObject
	{
		/// <summary>
		/// Second tool set of five pieces that trades the suit for the tools2 item.
		/// </summary>
		private HOCollected __ownerEntity;

		public
		tools2( HOCollected ownerEntity )
			:
			base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			/////////////////////////////////////////////
			// Events subscription.

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
				{
					return;
				}

				Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Clicked
		/// </summary>
		public void Click()
		{
			string[] tools = new string[] {
				"l11_Otvertka_0",
				"l11_Ploskogubci_0",
				"l11_Nojnici_0",
				"l11_Nitki_0",
				"l11_Drel_0"
			};

			string[] parts = new string[] {
				"UFO"
			};

			// There is no easy-mode branch, so all five pieces are always required.
			if( Owner.Enabled ) //Проверка предмета, чтобы нельзя было кликнуть по нему два раза
			{
				Owner.ObjectCollected();

				GameUtil.StepProgress();
				
				// TextUserData names the silhouette picture removed from the panel for this piece.
				GameMap.Instance.AddScreenMessage( "pic_remove:" + Owner.TextUserData );

				if( GameUtil.IsAllItemsCollected( tools, parts ) )
				{
					// The suit is removed before tools2.png is added.
					GameMap.Instance.AddScreenMessage( "inv_remove:skafandr.png" );
					GameMap.Instance.AddScreenMessage( "inv_add:tools2.png, 39, 630" );
					GameUtil.AvatarHelp( "try_skafandr" );
				}
			}
		}
	}
}
