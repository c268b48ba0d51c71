/*
 * Handles a click on one of ten named Moneta objects. In easy mode every click collects the owner,
 * while otherwise only a coin at Status 0 is collected. Either way, the coin is disabled, progress
 * is stepped and note o1 is refreshed against the list. When the util check finds all listed coins
 * collected, a screen message adds monetki.png, totem_0 is enabled, o1 is removed and a hint is
 * shown.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class coin : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public coin( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
		
			ownerEntity.Click += delegate ( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click(  );
				}
		
			};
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
			string[] objects = new string[] { "Moneta01_0", "Moneta02_0", "Moneta03_0", "Moneta04_0", "Moneta05_0", "Moneta06_0", "Moneta07_0", "Moneta08_0", "Moneta09_0", "Moneta10_0" };
			// Empty, so no listed coin is exempt from the all-collected check.
			string[] exceptions = new string[] { };
		
			if( GameEntities.GameMap.Instance.EasyMode )
			{
				Owner.ObjectCollected(  );
				Owner.Enabled = false;
				util.StepProgress(  );
				util.AddSmallNoteEasyMode( "o1", "coin", objects );
		
				if( util.IsAllItemsCollectedEasyMode( objects , exceptions ) )
				{
					// Only the easy-mode path calls CollectRestObjects before the reward.
					util.CollectRestObjects( objects , true );
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:monetki.png, 44, 651" );
					util.ObjectEnable( "totem_0" );
					util.RemoveNote( "o1" );
					util.AvatarHelp( "give_to_idol" );
				}
			}
			else
			{
				if( Owner.Status == 0 )
				{
					Owner.ObjectCollected(  );
					Owner.Enabled = false;
					util.StepProgress(  );
					util.AddSmallNote( "o1", "coin", objects );
		
		
					if( util.IsAllItemsCollected( objects, exceptions ) )
					{
						GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:monetki.png, 44, 651" );
						util.ObjectEnable( "totem_0" );
						util.RemoveNote( "o1" );
						util.AvatarHelp( "give_to_idol" );
					}
				}
			}
		}
	}
}
