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
	public class oxygene : LogicEntityObject
	{
		/// <summary>
		/// Single box object; collecting it grants the balls item used by the tool set.
		/// </summary>
		private HOCollected __ownerEntity;

		public
		oxygene( HOCollected ownerEntity )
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
			string[] box = new string[] {
				"l11_Box05_0"
			};

			string[] parts = new string[] {
				"UFO"
			};

			// The Enabled check prevents double collection.
			if( Owner.Enabled ) //Проверка предмета, чтобы нельзя было кликнуть по нему два раза
			{
				// FlyToInvertory, unlike ObjectCollected in the set scripts, animates this single
				// item into the inventory.
				Owner.FlyToInvertory();

				GameUtil.StepProgress();

				if( GameUtil.IsAllItemsCollected( box, parts ) )
				{
					// Adds the balls icon at the given inventory position and hides this object's
					// question marker.
					GameMap.Instance.AddScreenMessage( "inv_add:shariki.png, 42, 623" );
					GameUtil.ObjectHide( "Question_l11_Box05_0" );
					GameUtil.AvatarHelp( "try_oxygene" );
				}
			}
		}
	}
}
