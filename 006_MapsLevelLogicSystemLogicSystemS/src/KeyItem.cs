/*
 * Picks up the single key. A click on the enabled key flies it to the inventory, advances progress
 * and strikes out note d5, which zvezdolet adds. If the check on l12_Key_0 and the l12_Kosmolet_0
 * runner then passes, key2.png is added to the inventory, the cursor zvezdolet needs at Status 1.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class KeyItem : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public KeyItem( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += new HOCollected.ClickDelegate( delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click();
				}
			} );
		}

		public GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		public void Click(  )
		{
			string[] objs;
			objs = new string[] { "l12_Key_0" };
			string[] Runners;
			Runners = new string[] { "l12_Kosmolet_0" };
			// A disabled key does nothing; stone_small enables l12_Key_0 when it is clicked.
			if( Owner.Enabled )
			{
				Owner.FlyToInvertory(  );
				// след. шаг
				util.StepProgress(  );
				util.StrikeoutNote( @"d5" );
				if( util.IsAllItemsCollected( objs, Runners ) )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( @"inv_add:key2.png, 45, 659" );
					util.AvatarHelp( @"start_zvezdolet" );
				}
			}
		}
	}
}
