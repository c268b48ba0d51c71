/*
 * Collects one of four magnet objects per click. The number of magnets already collected selects
 * which counter and inventory messages go out. The owner then flies to the inventory and progress
 * advances. Once all four are collected, l5Robot_0 is enabled, its question marker hidden and a
 * new hint played.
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
	public class magnit : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public magnit( HOCollected ownerEntity )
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
			string[] magnits = new string[4] { "l5Magnit01_0", "l5Magnit02_0", "l5Magnit03_0", "l5Magnit04_0" };
			// Passed as the second argument to IsAllItemsCollected and holds no names.
			string[] __peregorodki = new string[0];

			if( Owner.Enabled )
			{
				// The count is read before this owner's FlyToInvertory call. For example, with two
				// magnets already counted, the branch for 2 sends "counter_update:magnit, 1".
				int nOwnMagnits = LevelScriptHelpers.CollectedItemsCount( magnits );
				if( nOwnMagnits == 0 )
				{
					GameMap.Instance.AddScreenMessage( "counter_update:magnit, 3" );
					GameMap.Instance.AddScreenMessage( "inv_add:magnit1.png, 14, 626" );
				}
				else if( nOwnMagnits == 1 )
				{
					GameMap.Instance.AddScreenMessage( "counter_update:magnit, 2" );
					GameMap.Instance.AddScreenMessage( "inv_add:magnit1.png, 84, 626" );
				}
				else if( nOwnMagnits == 2 )
				{
					GameMap.Instance.AddScreenMessage( "counter_update:magnit, 1" );
					GameMap.Instance.AddScreenMessage( "inv_add:magnit1.png, 14, 689" );
				}
				else if( nOwnMagnits == 3 )
				{
					// At a count of 3 the counter is removed instead of updated. A count above 3
					// matches no branch and sends neither message, but the pickup still proceeds.
					GameMap.Instance.AddScreenMessage( "counter_remove:magnit" );
					GameMap.Instance.AddScreenMessage( "inv_add:magnit1.png, 84, 689" );
				}
				Owner.FlyToInvertory();

				LevelScriptHelpers.StepProgress();

				if( LevelScriptHelpers.IsAllItemsCollected( magnits, __peregorodki ) )
				{
					LevelScriptHelpers.ObjectEnable( "l5Robot_0" );
					GameMap.Instance.AddScreenMessage( "pic_remove:magnit_pic.png" );
					LevelScriptHelpers.ObjectHide( "Question_l5Robot_0" );
					LevelScriptHelpers.AvatarHelp( "use_magnits" );
				}
			}
		}
		//AUTODOCEND

	}

}
