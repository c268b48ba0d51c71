using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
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
	public class otmichka : LogicEntityObject
	{
		/// <summary>
		/// Lockpick set of five pieces; it replaces the oil in the inventory with the keys.
		/// </summary>
		private HOCollected __ownerEntity;

		public
		otmichka( HOCollected ownerEntity )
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
			string[] otmichki = new string[] {
				"l11_Otmichka01_0",
				"l11_Otmichka02_0",
				"l11_Otmichka03_0",
				"l11_Otmichka04_0",
				"l11_Otmichka05_0"
			};

			string[] parts = new string[] {
				"UFO"
			};

			// In easy mode the Enabled check is skipped and only part of the set is needed.
			if( GameMap.Instance.EasyMode )
			{
				Owner.ObjectCollected();

				GameUtil.StepProgress();

				GameUtil.AddSmallNoteEasyMode( "a4", "otmichka", otmichki );

				if( GameUtil.IsAllItemsCollectedEasyMode( otmichki, parts ) )
				{
					//Автоматически доступивать остальные предметы
					GameUtil.CollectRestObjects( otmichki, true );

					GameMap.Instance.AddScreenMessage( "inv_remove:neft2.png" );
					GameMap.Instance.AddScreenMessage( "inv_add:keys.png, 38, 627" );
					GameUtil.AvatarHelp( "open_benzobak" );
				}

				// Return here so the normal-mode branch never runs a second time for the same
				// click.
				return;
			}

			if( Owner.Enabled ) //Проверка предмета, чтобы нельзя было кликнуть по нему два раза
			{
				Owner.ObjectCollected();
				
				GameUtil.StepProgress();
				
				// Updates the small task note with the progress of the set.
				GameUtil.AddSmallNote( "a4", "otmichka", otmichki );

				if( GameUtil.IsAllItemsCollected( otmichki, parts ) )
				{
					// The old item is removed before the new one is added, so the inventory trades
					// oil for keys.
					GameMap.Instance.AddScreenMessage( "inv_remove:neft2.png" );
					GameMap.Instance.AddScreenMessage( "inv_add:keys.png, 38, 627" );
					GameUtil.AvatarHelp( "open_benzobak" );
				}
			}
		}
	}
}
