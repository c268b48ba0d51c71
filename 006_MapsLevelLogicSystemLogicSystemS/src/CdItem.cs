/*
 * Handles a click on any of the seven CD pieces. Each click marks the piece collected, advances
 * progress and updates note i3. Once the check on the piece list and the Dancer_Dest runner
 * passes, it adds cd.png to the inventory and gives the give_cd hint. That icon is the cursor
 * android_dest accepts at Status 6. Easy mode and normal mode run parallel paths through different
 * util helpers.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class CdItem : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public CdItem( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			// Clicks are forwarded only while a logic system manager exists.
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
			objs = new string[] { @"l12_CD-01_0", @"l12_CD-02_0", @"l12_CD-03_0", @"l12_CD-04_0", @"l12_CD-05_0", @"l12_CD-06_0", @"l12_CD-07_0" };
			string[] Runners;
			Runners = new string[] { @"Dancer_Dest" };
			if( GameEntities.GameMap.Instance.EasyMode )
			{
				Owner.ObjectCollected(  );
				util.StepProgress(  );
				util.AddSmallNoteEasyMode( @"i3", @"cd", objs );
				// Only the easy-mode path calls CollectRestObjects on the piece list before adding
				// the CD.
				if( util.IsAllItemsCollectedEasyMode( objs, Runners ) )
				{
					util.CollectRestObjects( objs, true );
					GameEntities.GameMap.Instance.AddScreenMessage( @"inv_add:cd.png, 41, 647" );
					util.AvatarHelp( @"give_cd" );
				}
			}
			else
			{
				// Normal mode ignores clicks on a disabled owner, but the easy-mode branch has no
				// such check.
				if( Owner.Enabled )
				{
					Owner.ObjectCollected(  );
					util.StepProgress(  );
					util.AddSmallNote( @"i3", @"cd", objs );
					if( util.IsAllItemsCollected( objs, Runners ) )
					{
						GameEntities.GameMap.Instance.AddScreenMessage( @"inv_add:cd.png, 41, 647" );
						util.AvatarHelp( @"give_cd" );
					}
				}
			}
		}
	}
}
