/*
 * Runs an ordered click puzzle over five HOCollected pieces, l8_Mostik2_0 to l8_Mostik6_0. Each
 * piece's Status holds the number of still-enabled pieces at which it may be clicked. A right
 * click collects the piece, disables it and shows its "_f" counterpart. A wrong click calls Reset,
 * which re-enables every disabled piece and collects any visible counterpart. Once no piece stays
 * enabled, note p1 is struck out, p3 is removed, Santa is enabled and a camera message is posted.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class mostik : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public mostik( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) Click(); };
		}
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		public void Click()
		{
			int clickedCount = GetEnabledObjectsCount();
			// Example: with all five enabled the count is 5, so only the piece whose Status is 5
			// is accepted; collecting it drops the count to 4 for the next click.
			if ( clickedCount == Owner.Status )
			{
				Owner.ObjectCollected();
				util.StepProgress();
				Owner.Enabled = false;
				GameEntities.HOCollected hideObj;
				hideObj = Engine.EntitySystem.Entities.Instance.GetByName( Owner.Name + "_f" ) as GameEntities.HOCollected;
				if ( hideObj != null )
				{
					hideObj.RemoveHideParticles();
					hideObj.ObjectShow();
					hideObj.AddTimer();
					hideObj.Enabled = false;
				}
			}
			else
			{
				Reset();
			}
			// util.AddSmallNote runs after every click, whether it was right or wrong.
			string[] objs = new string[] { "l8_Mostik2_0", "l8_Mostik3_0", "l8_Mostik4_0", "l8_Mostik5_0", "l8_Mostik6_0" };
			util.AddSmallNote( "p3", "mostik", objs );
			if ( GetEnabledObjectsCount() == 0 )
			{
				util.StrikeoutNote( "p1" );
				util.RemoveNote( "p3" );
				util.AvatarHelp( "speak_santa" );
				util.ObjectEnable( "Santa" );
				GameEntities.GameMap.Instance.AddScreenMessage( "setCamera:Camera02,3" );
			}
		}

		public int GetEnabledObjectsCount()
		{
			string[] objs = new string[] { "l8_Mostik2_0", "l8_Mostik3_0", "l8_Mostik4_0", "l8_Mostik5_0", "l8_Mostik6_0" };
			int count = 0;
			GameEntities.HOCollected obj;
			foreach ( string o in objs )
			{
				obj = Engine.EntitySystem.Entities.Instance.GetByName( o ) as GameEntities.HOCollected;
				if ( obj != null && obj.Enabled )
					count++;
			}
			return count;
		}
		public void Reset()
		{
			string[] objs = new string[] { "l8_Mostik2_0", "l8_Mostik3_0", "l8_Mostik4_0", "l8_Mostik5_0", "l8_Mostik6_0" };
			GameEntities.HOCollected obj;
			foreach ( string o in objs )
			{
				obj = Engine.EntitySystem.Entities.Instance.GetByName( o ) as GameEntities.HOCollected;
				if ( obj != null && !obj.Enabled )
				{
					obj.Enabled = true;
					obj.Collected = false;
					obj.RemoveHideParticles();
					obj.ObjectShow();
				}
				obj = Engine.EntitySystem.Entities.Instance.GetByName( o + "_f" ) as GameEntities.HOCollected;
				if ( obj != null && obj.Visible )
				{
					obj.ObjectCollected();
				}
			}
		}
	}
}
