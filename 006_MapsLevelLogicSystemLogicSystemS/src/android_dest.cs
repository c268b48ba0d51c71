/*
 * Drives the target dancer android. At Status 0 a click opens the dancer puzzle GUI, switches to
 * CameraRobots, disables the owner and hides its marker. At Status 5 it says a line and moves to
 * Status 6. There only the cd.png cursor starts RobotCodePuzzle, and other cursors give an error
 * line. Its TextUserData is what android_src.testDancer compares against.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class android_dest : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public android_dest( GameEntities.HOCollected ownerEntity )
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
			// Animation-end events are forwarded the same way as clicks, only while a logic system
			// manager exists.
			ownerEntity.AnimFinished += new HOCollected.AnimFinishedDelegate( delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					AnimFinished();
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
			if( Owner.Status == 0 )
			{
				util.Exec( @"DancerPuzzle RobotPuzzle.gui" );
				GameEntities.GameMap.Instance.AddScreenMessage( @"setCamera:CameraRobots" );
				Owner.Enabled = false;
				util.ObjectHide( @"Question_Dancer_Dest" );
			}
			else if( Owner.Status == 5 )
			{
				util.Say( "Fury", "android3a_me" );
				Owner.Status = 6;
				Owner.Enabled = false;
			}
			else if( Owner.Status == 6 )
			{
				if( GameEntities.GameMap.Instance.IsCursor( @"cd.png" ) )
				{
					util.ObjectHide( @"Question_Dancer_Dest" );
					GameEntities.GameMap.Instance.AddScreenMessage( @"inv_reset" );
					util.Exec( @"RobotCodePuzzle" );
				}
				else
				{
					util.Say( "error_android_cd" );
				}
			}
		}

		public void AnimFinished()
		{
			if( Owner.Status == 0 )
			{
				// At Status 0 every finished animation restarts Idle.
				Owner.SetAnimation( "Idle", false );
			}
			else if( Owner.Status == 1 )
			{
				// At Status 1 the gesture named in TextUserData is replayed after each finish;
				// other Status values start nothing.
				Owner.SetAnimation( Owner.TextUserData, false );
			}
		}
	}
}
