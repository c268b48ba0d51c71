/*
 * Runs the source dancer android, combining click dialogue with a looping dance. HorizontalValue
 * counts conversations, and Status counts how many times the current gesture has replayed.
 * PostCreated starts it idle with a timer, and DoAction starts gesture Pa1. Once HorizontalValue
 * reaches 2, each finished animation moves Status 0→1→2→3 and replays the same gesture. At Status
 * 3 testDancer compares it with Dancer_Dest, a random gesture is picked and Status returns to 0.
 * So a gesture started by DoAction plays four times before the check.
 */
using System;
using GameEntities;
using Engine;
using Engine.EntitySystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class android_src : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public android_src( GameEntities.HOCollected ownerEntity )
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
			// PostCreated events are passed on with the flag telling whether the entity came from
			// the map.
			ownerEntity.PostCreated += new Engine.EntitySystem.Entity.PostCreateDelegate( delegate( Engine.EntitySystem.Entity __entity, System.Boolean loadedFromMap )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					PostCreated( loadedFromMap );
				}
			} );
			ownerEntity.AnimFinished += new HOCollected.AnimFinishedDelegate( delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					AnimFinished();
				}
			} );
			ownerEntity.DoAction += new HOCollected.DoActionDelegate( delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					DoAction();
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

		// квестовая фраза
		public void Click(  )
		{
			// если с ним еще не говорили
			if( Owner.HorizontalValue == 0 )
			{
				util.SayNPC( @"android", @"android1a" );
				// Moving HorizontalValue from 0 to 1 and later to 2 also gates AnimFinished, which
				// only dances at 2.
				Owner.HorizontalValue = 1;
				util.ObjectHide( @"Question_Dancer_Src" );
				Owner.Enabled = false;
			}
			else if( Owner.HorizontalValue == 1 )
			{
				util.Say( "android2a_me" );
				Owner.HorizontalValue = 2;
				util.ObjectHide( @"Question_Dancer_Src" );
				Owner.Enabled = false;
			}
		}

		public void PostCreated( bool loaded )
		{
			Owner.AddTimer(  );
			Owner.TextUserData = "Idle";
			// TextUserData holds the name of the current animation, and AnimFinished replays it at
			// each Status step.
			Owner.SetAnimation( Owner.TextUserData, false );
			Owner.Status = 0;
		}

		public void AnimFinished()
		{
			// Values 0 and 1 are below 1.5, so the android stays idle until the second
			// conversation sets 2.
			if( Owner.HorizontalValue < 1.500000f )
			{
				Owner.SetAnimation( "Idle", false );
			}
			else if( Owner.Status == 0 )
			{
				Owner.Status = 1;
				Owner.SetAnimation( Owner.TextUserData, false );
			}
			else if( Owner.Status == 1 )
			{
				Owner.Status = 2;
				Owner.SetAnimation( Owner.TextUserData, false );
			}
			else if( Owner.Status == 2 )
			{
				Owner.Status = 3;
				Owner.SetAnimation( Owner.TextUserData, false );
			}
			else if( Owner.Status == 3 )
			{
				testDancer(  );
				int rnd;
				// Next(8) returns 0 to 7, so adding 1 gives Pa1 to Pa8; for example, rnd 4 gives
				// Pa5.
				rnd = World.Instance.Random.Next( 8 );
				Owner.TextUserData = @"Pa" + ( rnd + 1 ).ToString(  );
				Owner.Status = 0;
				Owner.SetAnimation( Owner.TextUserData, false );
			}
			else if( Owner.Status == 20 )
			{
				// Status 20 loops Idle with the second argument true, while every other branch
				// passes false.
				Owner.SetAnimation( "Idle", true );
			}
		}

		public void DoAction()
		{
			// Restarting at Pa1 with Status 0 begins a fresh four-play cycle.
			Owner.TextUserData = @"Pa1";
			Owner.SetAnimation( Owner.TextUserData, false );
			Owner.Status = 0;
		}

		// Определяем выбрали ли догадались ли игроки какой жест показывать
		public void testDancer()
		{
			// Shows dpRight when Dancer_Dest's TextUserData matches this android's current
			// gesture, and dpWrong otherwise. If no HOCollected named Dancer_Dest exists, nothing
			// is shown.
			GameEntities.HOCollected Dancer_Dest;
			Dancer_Dest = Entities.Instance.GetByName( @"Dancer_Dest" ) as GameEntities.HOCollected;
			if( Dancer_Dest != null )
			{
				if( Dancer_Dest.TextUserData == Owner.TextUserData )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( @"wnd:dpRight" );
				}
				else
				{
					GameEntities.GameMap.Instance.AddScreenMessage( @"wnd:dpWrong" );
				}
			}
		}
	}
}
