/*
 * Collects one of two sword objects per click. The number already collected chooses between
 * updating and removing the sword counter. The owner then flies to the inventory, progress
 * advances, and l5Robot_0 is enabled with its question marker hidden. The "use_weapon" hint
 * depends on all nine weapon objects together.
 */
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.FileSystem;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.UISystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class sword : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public sword( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//subscribe on HOCollected events

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};

		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}


		//AUTODOCSTART
		public void Click()
		{
			string[] allItems = new string[9] { "l5Sword01_0", "l5Sword02_0", "l5Spear01_0", "l5Spear02_0", "l5Spear03_0", "l5Topor01_0", "l5Topor02_0", "l5Topor03_0", "l5Topor04_0" };

			string[] swords = new string[2] { "l5Sword01_0", "l5Sword02_0" };
			string[] __peregorodki = new string[0];

			if( Owner.Enabled )
			{
				// Counted before FlyToInvertory. With one sword already counted, the branch for 1
				// removes the counter and the sword picture. A count above 1 sends no messages.
				int nOwnSwords = LevelScriptHelpers.CollectedItemsCount( swords );
				if( nOwnSwords == 0 )
				{
					GameMap.Instance.AddScreenMessage( "counter_update:sword, 1" );
					GameMap.Instance.AddScreenMessage( "inv_add:sword1.png, 16, 600" );
				}
				else if( nOwnSwords == 1 )
				{
					GameMap.Instance.AddScreenMessage( "counter_remove:sword" );
					GameMap.Instance.AddScreenMessage( "inv_add:sword1.png, 16, 625" );
					GameMap.Instance.AddScreenMessage( "pic_remove:sword_pic.png" );
				}
				Owner.FlyToInvertory();

				LevelScriptHelpers.StepProgress();
				LevelScriptHelpers.ObjectEnable( "l5Robot_0" );
				LevelScriptHelpers.ObjectHide( "Question_l5Robot_0" );

				// allItems spans all nine weapons, so this hint waits for the spears and topor
				// objects as well as the two swords.
				if( LevelScriptHelpers.IsAllItemsCollected( allItems, __peregorodki ) )
				{
					LevelScriptHelpers.AvatarHelp( "use_weapon" );
				}
			}
		}
		//AUTODOCEND

	}

}
