/*
 * Spins a pedestal object after a click at Status 1 and stops it after a click at Status 2. Once
 * it has spun for two seconds of tick time, it opens the door object by enabling it, setting its
 * Status to 1 and clicking it. PostCreated resets Status on a map load, turns off the glow and
 * registers the owner's timer.
 */
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;
using Engine.MathEx;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class postament : LogicEntityObject
	{
		private HOCollected __ownerEntity;
		/// <summary>
		/// Seconds left before the door opens. It counts down only while rotating and keeps going
		/// below zero.
		/// </summary>
		private float rotationTime = 2.0f;
		private bool rotationOn;
		private float rotationAngle;
		/// <summary>
		/// This field is static, so every postament shares it: only the first pedestal to run out
		/// its time opens the door.
		/// </summary>
		public static bool doorHasOpened;

		public postament( HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.PostCreated += delegate ( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance == null )
					return;

				PostCreated( loaded );
			};

			ownerEntity.Click += delegate ( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;

				Click();
			};

			ownerEntity.Tick += delegate ( Entity __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;

				Tick();
			};
		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void PostCreated( bool loaded )
		{
			if( EntitySystemWorld.Instance.SerializationMode != SerializationModes.Map )
			{
				if( util.GlobalHelpIndex < Owner.HelpIndex )
				{
					util.GlobalHelpIndex = Owner.HelpIndex;
				}
			}
			else
			{
				// On a new map the status starts at 0, so the pedestal waits until it is set going.
				Owner.Status = 0;
			}

			Owner.DisableGlow = true;
			Owner.AddTimer();
		}

		public void Click( )
		{
			if( Owner.Enabled )
			{
				if ( Owner.Status == 1 )
				{
					rotationOn = true;
				}
				else if ( Owner.Status == 2 )
				{
					rotationOn = false;
				}
			}
		}

		public void Tick( )
		{
			if ( rotationOn )
			{
				// This is sent on every rotating tick, not just once.
				util.Exec( "Skip hide" );
				rotationTime -= Entity.TickDelta;
				rotationAngle += Entity.TickDelta * 150.0f;
				util.ObjectRotate( Owner, new Angles( 0.0f, 0.0f, rotationAngle ).ToQuat() );
				if( rotationTime < 0.0f )
				{
					if ( !doorHasOpened )
					{
						doorHasOpened = true;
						HOCollected door = util.GetObject( "l6_door_0" );
						if( door != null )
						{
							door.Enabled = true;
							door.Status = 1;
							door.OnClick();
						}
					}
				}
			}
		}
	}
}
