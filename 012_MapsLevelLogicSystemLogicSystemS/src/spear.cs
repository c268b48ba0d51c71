/*
 * Collects one of three spear objects per click. The number of spears already collected picks the
 * counter and inventory messages. The owner then flies to the inventory, progress advances, and
 * l5Robot_0 is enabled with its question marker hidden. The "use_weapon" hint plays only once all
 * nine weapon objects are collected: swords, spears and topor objects together.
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
	public class spear : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public spear( HOCollected ownerEntity )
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
			//обрабатывать собранные объекты
			string[] allItems = new string[9] { "l5Sword01_0", "l5Sword02_0", "l5Spear01_0", "l5Spear02_0", "l5Spear03_0", "l5Topor01_0", "l5Topor02_0", "l5Topor03_0", "l5Topor04_0" };

			// Counted apart from allItems, which lists the nine names shared with the sword and
			// topor scripts.
			string[] spear = new string[3] { "l5Spear01_0", "l5Spear02_0", "l5Spear03_0" };
			string[] __peregorodki = new string[0];

			if( Owner.Enabled )
			{
				int nOwnSpears = LevelScriptHelpers.CollectedItemsCount( spear );
				if( nOwnSpears == 0 )
				{
					GameMap.Instance.AddScreenMessage( "counter_update:spear, 2" );
					// spear1.png is one of the three cursor items the robot script accepts in
					// Status 1.
					GameMap.Instance.AddScreenMessage( "inv_add:spear1.png, 14, 709" );
				}
				else if( nOwnSpears == 1 )
				{
					GameMap.Instance.AddScreenMessage( "counter_update:spear, 1" );
					GameMap.Instance.AddScreenMessage( "inv_add:spear1.png, 14, 727" );
				}
				else if( nOwnSpears == 2 )
				{
					// The third spear removes the counter and the spear picture instead of
					// updating the counter. A count above 2 matches no branch.
					GameMap.Instance.AddScreenMessage( "counter_remove:spear" );
					GameMap.Instance.AddScreenMessage( "inv_add:spear1.png, 14, 745" );
					GameMap.Instance.AddScreenMessage( "pic_remove:spear_pic.png" );
				}
				Owner.FlyToInvertory();

				LevelScriptHelpers.StepProgress();
				// Runs on every pickup, not only the last, so l5Robot_0 is enabled after the first
				// spear.
				LevelScriptHelpers.ObjectEnable( "l5Robot_0" );
				LevelScriptHelpers.ObjectHide( "Question_l5Robot_0" );

				if( LevelScriptHelpers.IsAllItemsCollected( allItems, __peregorodki ) )
				{
					LevelScriptHelpers.AvatarHelp( "use_weapon" );
				}
			}
		}
		//AUTODOCEND

	}

}
