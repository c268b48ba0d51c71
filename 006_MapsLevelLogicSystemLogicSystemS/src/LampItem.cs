/*
 * Handles a click on any of the eight lamps. Each click marks the lamp collected, advances
 * progress and updates note g3. Once the check on the lamp list and the l12_Android-2_0 runner
 * passes, it adds lamps.png to the inventory and gives the give_lamps hint. android2 accepts that
 * icon as the cursor that starts its puzzle. Easy mode and normal mode follow parallel paths
 * through different util helpers.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class LampItem : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public LampItem( GameEntities.HOCollected ownerEntity )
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
			objs = new string[] { @"l12_Lamp01_0", @"l12_Lamp02_0", @"l12_Lamp03_0", @"l12_Lamp04_0", @"l12_Lamp05_0", @"l12_Lamp06_0", @"l12_Lamp07_0", @"l12_Lamp08_0" };
			string[] Runners;
			Runners = new string[] { @"l12_Android-2_0" };
			// Easy mode does not test Owner.Enabled, so a click here always counts.
			if( GameEntities.GameMap.Instance.EasyMode )
			{
				Owner.ObjectCollected(  );
				util.StepProgress(  );
				util.AddSmallNoteEasyMode( @"g3", @"lamp", objs );
				if( util.IsAllItemsCollectedEasyMode( objs, Runners ) )
				{
					// Only easy mode calls CollectRestObjects on the lamp list before the lamps
					// icon is added.
					util.CollectRestObjects( objs, true );
					GameEntities.GameMap.Instance.AddScreenMessage( @"inv_add:lamps.png, 45, 646" );
					util.AvatarHelp( @"give_lamps" );
				}
			}
			else
			{
				// In normal mode a disabled lamp ignores the click entirely.
				if( Owner.Enabled )
				{
					Owner.ObjectCollected(  );
					util.StepProgress(  );
					util.AddSmallNote( @"g3", @"lamp", objs );
					if( util.IsAllItemsCollected( objs, Runners ) )
					{
						GameEntities.GameMap.Instance.AddScreenMessage( @"inv_add:lamps.png, 45, 646" );
						util.AvatarHelp( @"give_lamps" );
					}
				}
			}
		}
	}
}
