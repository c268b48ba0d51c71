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
	public class tools : LogicEntityObject
	{
		/// <summary>
		/// Set of five tools that together turn the balls item into the plugs item.
		/// </summary>
		private HOCollected __ownerEntity;

		public
		tools( HOCollected ownerEntity )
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
			// All five names must be collected; there is no easy-mode shortcut in this class.
			string[] shariki = new string[] {
				"l11_Domkrat_0",
				"l11_Manometr_0",
				"l11_Nasos_0",
				"l11_Tryba_0",
				"l11_Kluch_0"
			};

			string[] parts = new string[] {
				"UFO"
			};

			if( Owner.Enabled ) //Проверка предмета, чтобы нельзя было кликнуть по нему два раза
			{
				Owner.ObjectCollected();

				GameUtil.StepProgress();
						
				// TextUserData on each object names its silhouette picture, which is removed from
				// the panel.
				GameMap.Instance.AddScreenMessage( "pic_remove:" + Owner.TextUserData );

				if( GameUtil.IsAllItemsCollected( shariki, parts ) )
				{
					// Swap performed once the whole set is in: shariki.png out, shtyki.png in.
					GameMap.Instance.AddScreenMessage( "inv_remove:shariki.png" );
					GameMap.Instance.AddScreenMessage( "inv_add:shtyki.png, 32, 620" );
					GameUtil.AvatarHelp( "try_oxygene" );
				}
			}
		}
	}
}
