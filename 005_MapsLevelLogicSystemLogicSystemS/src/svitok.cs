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
	public class svitok : LogicEntityObject
	{
		/// <summary>
		/// Single map scroll; collecting it grants the map item, which the lamp set later consumes.
		/// </summary>
		private HOCollected __ownerEntity;

		public
		svitok( HOCollected ownerEntity )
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
			string[] oil = new string[] {
				"l11_Map_0"
			};

			string[] parts = new string[] {
				"UFO"
			};

			// The Enabled check prevents double collection.
			if( Owner.Enabled ) //Проверка предмета, чтобы нельзя было кликнуть по нему два раза
			{
				Owner.FlyToInvertory();

				GameUtil.StepProgress();

				// The array is named oil but holds only the map object.
				if( GameUtil.IsAllItemsCollected( oil, parts ) )
				{
					// Adds the map icon at the given inventory position and hides the marker above
					// the scroll.
					GameMap.Instance.AddScreenMessage( "inv_add:map.png, 30, 657" );
					GameUtil.ObjectHide( "Question_l11_Map_0" );
					GameUtil.AvatarHelp( "try_map" );
				}
			}
		}
	}
}
