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
	public class LampSetCollectible : LogicEntityObject
	{
		/// <summary>
		/// Set of twelve lamps that trades the map for the lamp item.
		/// </summary>
		private HOCollected __ownerEntity;

		public
		LampSetCollectible( HOCollected ownerEntity )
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
			string[] gem = new string[] {
				"l11_Lamp01_0",
				"l11_Lamp02_0",
				"l11_Lamp03_0",
				"l11_Lamp04_0",
				"l11_Lamp05_0",
				"l11_Lamp06_0",
				"l11_Lamp07_0",
				"l11_Lamp08_0",
				"l11_Lamp09_0",
				"l11_Lamp10_0",
				"l11_Lamp11_0",
				"l11_Lamp12_0"
			};

			string[] parts = new string[] {
				"UFO"
			};

			// In easy mode the Enabled check is skipped and the easy-mode completion rule applies.
			if( GameMap.Instance.EasyMode )
			{
				Owner.ObjectCollected();

				GameUtil.StepProgress();

				GameUtil.AddSmallNoteEasyMode( "b3", "lamp", gem );

				if( GameUtil.IsAllItemsCollectedEasyMode( gem, parts ) )
				{
					//Автоматически доступивать остальные предметы
					GameUtil.CollectRestObjects( gem, true );

					GameMap.Instance.AddScreenMessage( "inv_remove:map.png" );
					GameMap.Instance.AddScreenMessage( "inv_add:lamp.png, 26, 652" );
					GameUtil.AvatarHelp( "try_map" );
				}

				// Return here so the normal branch does not run for the same click.
				return;
			}

			if( Owner.Enabled ) //Проверка предмета, чтобы нельзя было кликнуть по нему два раза
			{
				Owner.ObjectCollected();
				
				GameUtil.StepProgress();
				
				// Note key b3 tracks lamp progress.
				GameUtil.AddSmallNote( "b3", "lamp", gem );

				if( GameUtil.IsAllItemsCollected( gem, parts ) )
				{
					// The map is removed before the lamp is added.
					GameMap.Instance.AddScreenMessage( "inv_remove:map.png" );
					GameMap.Instance.AddScreenMessage( "inv_add:lamp.png, 26, 652" );
					GameUtil.AvatarHelp( "try_map" );
				}
			}
		}
	}
}
