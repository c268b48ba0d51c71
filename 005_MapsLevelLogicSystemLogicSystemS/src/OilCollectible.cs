using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.Renderer;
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
	public class OilCollectible : LogicEntityObject
	{
		/// <summary>
		/// Cached typed owner, so Click can use HOCollected members without casting the base Owner.
		/// </summary>
		private HOCollected __ownerEntity;

		public
		OilCollectible( HOCollected ownerEntity )
			:
			base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			/////////////////////////////////////////////
			// Events subscription.

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				// Skip the handler when no logic system manager exists, so the click does nothing
				// then.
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
			// Single-item set: the task completes as soon as this one object is collected.
			string[] oil = new string[] {
				"l11_Neft_0"
			};

			string[] parts = new string[] {
				"UFO"
			};

			// Enabled doubles as the not-yet-collected flag, so a second click on the same object
			// is ignored.
			if( Owner.Enabled ) //Проверка предмета, чтобы нельзя было кликнуть по нему два раза
			{
				Owner.FlyToInvertory();

				GameUtil.StepProgress();

				// The UFO part list is passed with every item set of this level; the item names
				// must match the map object names exactly.
				if( GameUtil.IsAllItemsCollected( oil, parts ) )
				{
					// The screen message format is "inv_add:<image>, x, y", giving the inventory
					// icon and its screen position.
					GameMap.Instance.AddScreenMessage( "inv_add:neft2.png, 37, 639" );
					GameUtil.StrikeoutNote( "a3" );
					GameUtil.ObjectHide( "Question_l11_Neft_0" );
					GameUtil.AvatarHelp( "try_neft" );
				}
			}
		}
	}
}
