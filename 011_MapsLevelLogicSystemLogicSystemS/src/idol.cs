/*
 * Drives the owner through three steps held in Owner.Status. At 0, a click makes the ten Moneta
 * objects collectable, adds note o1 in the current mode's form, says a line, disables the owner
 * and moves to 1. At 1, a click with the monetki.png cursor removes that item, sets up the next
 * notes and moves to 2; any other cursor gets the idol_error line. At 2, a click opens the Oblako
 * window.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class idol : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public idol( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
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
			if( Owner.Status == 0 )
			{
				string[] objects = new string[] { "Moneta01_0", "Moneta02_0", "Moneta03_0", "Moneta04_0", "Moneta05_0", "Moneta06_0", "Moneta07_0", "Moneta08_0", "Moneta09_0", "Moneta10_0" };
				util.EnableItemsToCollected( objects );
		
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					util.AddSmallNoteEasyMode( "o1", "coin", objects );
				}
				else
				{
					util.AddSmallNote( "o1", "coin", objects );
				}
		
				util.Say( "idol1a_me" );
				Owner.Status = 1;
				Owner.Enabled = false;
				util.AvatarHelp( "find_coins" );
			}
			else if( Owner.Status == 1 )
			{
				if( GameEntities.GameMap.Instance.IsCursor( "monetki.png" ) )
				{
					util.StepProgress(  );
					Owner.Status = 2;
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:monetki.png" );
		
					util.StrikeoutNote( "n_1" );
					util.AddSmallNote( "p_1", "made_obrad" );
					util.AddSmallNote( "p_9", "\n" );
		
					// The count starts at 4, matching the four Fakel names that fakel.cs counts
					// into the same q11 note.
					util.AddSmallBlackNote( "q11", "Fakel", 4 );
					util.AddSmallNote( "q2", "\n" );
		
					util.AvatarHelp( "fakel_and_rain" );
				}
				else
				{
					util.SayNPC( "idol", "idol_error" );
				}
			}
			else if( Owner.Status == 2 )
			{
				GameEntities.GameMap.Instance.ShowWindow( "Oblako" );
				util.Exec( "Skip oblako" );
			}
		}
	}
}
