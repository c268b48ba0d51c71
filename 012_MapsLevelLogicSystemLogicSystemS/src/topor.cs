/*
 * Collects one of four topor objects per click. The number already collected picks the counter and
 * inventory messages. The owner then flies to the inventory, progress advances, and l5Robot_0 is
 * enabled with its question marker hidden. The "use_weapon" hint plays only after all nine weapon
 * objects are collected.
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
	public class topor : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public topor( HOCollected ownerEntity )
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

			string[] topors = new string[4] { "l5Topor01_0", "l5Topor02_0", "l5Topor03_0", "l5Topor04_0" };
			string[] __peregorodki = new string[0];

			if( Owner.Enabled )
			{
				// Read before FlyToInvertory. With none counted it sends "counter_update:topor,
				// 3"; with three counted it removes the counter and the topor picture. A count
				// above 3 matches no branch.
				int nOwnTopors = LevelScriptHelpers.CollectedItemsCount( topors );
				if( nOwnTopors == 0 )
				{
					GameMap.Instance.AddScreenMessage( "counter_update:topor, 3" );
					GameMap.Instance.AddScreenMessage( "inv_add:topor1.png, 5, 654" );
				}
				else if( nOwnTopors == 1 )
				{
					GameMap.Instance.AddScreenMessage( "counter_update:topor, 2" );
					GameMap.Instance.AddScreenMessage( "inv_add:topor1.png, 42, 654" );
				}
				else if( nOwnTopors == 2 )
				{
					GameMap.Instance.AddScreenMessage( "counter_update:topor, 1" );
					GameMap.Instance.AddScreenMessage( "inv_add:topor1.png, 75, 654" );
				}
				else if( nOwnTopors == 3 )
				{
					GameMap.Instance.AddScreenMessage( "counter_remove:topor" );
					GameMap.Instance.AddScreenMessage( "inv_add:topor1.png, 109, 654" );
					GameMap.Instance.AddScreenMessage( "pic_remove:topor_pic.png" );
				}
				Owner.FlyToInvertory();


				LevelScriptHelpers.StepProgress();
				// Runs on every topor pickup, so the robot is enabled from the first one on.
				LevelScriptHelpers.ObjectEnable( "l5Robot_0" );
				LevelScriptHelpers.ObjectHide( "Question_l5Robot_0" );

				// allItems covers swords and spears too, so collecting all four topor objects
				// alone is not enough for the hint.
				if( LevelScriptHelpers.IsAllItemsCollected( allItems, __peregorodki ) )
				{
					LevelScriptHelpers.AvatarHelp( "use_weapon" );
				}
			}
		}
		//AUTODOCEND

	}

}
