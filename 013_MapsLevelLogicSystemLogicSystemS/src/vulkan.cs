/*
 * Makes an HOCollected object periodically shake the game camera and replay an earthquake sound
 * while its Status is 0. Tick counts elapsed time, starts a shake when the camera is not otherwise
 * controlled, and ends it after a set time by restoring the saved camera state. Render jitters the
 * camera around its saved position. Camera state moves through GameMap.DoFunction, with values
 * read back through ResultDelegate callbacks into fields. A click at Status 1 ends the sequence
 * and sets the "l6_Dragon01" status to 4.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.Renderer;
using Engine.MapSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	// Scripted model of HOCollected
	public class vulkan : LogicEntityObject
	{
		public vulkan( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			this.__ownerEntity = ownerEntity;
			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					this.PostCreated( loaded );
			};
			ownerEntity.Tick += delegate( Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					this.Tick();
			};
			ownerEntity.Render += delegate( MapObject __entity, Camera camera )
			{
				if( LogicSystemManager.Instance != null )
					this.Render( camera );
			};
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					this.Click();
			};
		}

		//general properties
		GameEntities.HOCollected __ownerEntity;
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Filled by InitControlCameraEnabled when a shake starts and written back when it ends.
		/// </summary>
		protected bool ControlCameraEnabledOld;

		// Interim data
		protected bool IsCameraUnderControl;
		/// <summary>
		/// ShakeTime counts time since the shake started when shaking, or since the last reset when
		/// not.
		/// </summary>
		[Entity.FieldSerialize]
		public float ShakeTime;
		[Entity.FieldSerialize]
		public bool IsShaking;
		private float SoundEarthQuakeTime;

		protected void InitCameraPosition( object position )
		{
			if( position != null && position.GetType() == typeof( Vec3 ) )
				cameraOrigPos = (Vec3) position;
		}
		// Camera position before trembling
		public Vec3 cameraOrigPos;

		protected void InitCameraDirection( object position )
		{
			// Vectors of any other type are ignored, which leaves the previous direction fields
			// unchanged.
			if( position != null && position.GetType() == typeof( Vec3 ) )
			{
				cameraOrigDirTo = (Vec3) position;
				cameraOrigDirUp = new Vec3( 0, 0, 0 );
				int xyz = 0;
				// The index advances while the current component exceeds the next one: (3, 2, 1)
				// walks 0 to 1 to 2, while (2, 3, 1) stays at 0 because its first test fails.
				if( cameraOrigDirTo[xyz] > cameraOrigDirTo[( xyz + 1 ) % 3] )
					xyz = ( xyz + 1 ) % 3;
				if( cameraOrigDirTo[xyz] > cameraOrigDirTo[( xyz + 1 ) % 3] )
					xyz = ( xyz + 1 ) % 3;
				if( cameraOrigDirTo[xyz] > cameraOrigDirTo[( xyz + 1 ) % 3] )
					xyz = ( xyz + 1 ) % 3;
				cameraOrigDirUp[xyz] = 1;
				// The left vector is perpendicular to the view direction, and the second cross
				// product turns up into a vector perpendicular to left. These two give the plane
				// the shake offsets move in.
				cameraOrigDirLeft = Vec3.Cross( cameraOrigDirTo, cameraOrigDirUp );
				cameraOrigDirUp = Vec3.Cross( cameraOrigDirUp, cameraOrigDirLeft );
			}
		}
		public Vec3 cameraOrigDirTo;
		public Vec3 cameraOrigDirUp;
		public Vec3 cameraOrigDirLeft;

		protected void InitIsCameraUnderControl( object flag )
		{
			if( flag != null )
				IsCameraUnderControl = Boolean.Parse( flag.ToString() );
		}

		public void PostCreated( bool loaded )
		{
			// Both shake fields are reset on every creation, loaded or not, so a saved shake never
			// resumes partway.
			ShakeTime = 0;
			IsShaking = false;

			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
			{
				if( util.GlobalHelpIndex < Owner.HelpIndex )
					util.GlobalHelpIndex = Owner.HelpIndex;
			}
			else
			{
				Owner.Status = 0;

				// Non-World creation restarts at Status 0 and plays the sound at once;
				// SoundEarthQuakeTime then schedules the repeats.
				Owner.PlaySound( "HO/Sounds/volcano_earthquake.ogg" );
			}
		}

		public void Tick()
		{
			// Both timers grow every tick, including while Status is not 0, but only Status 0 uses
			// them to start anything.
			ShakeTime += Entity.TickDelta;
			SoundEarthQuakeTime += Entity.TickDelta;

			if( IsShaking )
			{
				// End of trembling
				if( ShakeTime > 1 )
				{
					// After more than 1 time unit of shaking, camera control and the camera
					// position are restored to their saved values.
					GameMap.Instance.DoFunction( "ControlCameraEnabled", ControlCameraEnabledOld );
					GameMap.Instance.DoFunction( "SetCameraPos", cameraOrigPos );
					IsShaking = false;
					ShakeTime = 0;
				}
			}
			else
			{
				if( Owner.Status == 0 )
				{
					// The control flag is refreshed on each Status 0 tick so that a shake never
					// starts while the camera is under control.
					GameMap.Instance.DoFunction( "IsCameraUnderControl", new GameMap.ResultDelegate( InitIsCameraUnderControl ) );

					// Beginning of trembling
					if( ShakeTime > 15 && !IsCameraUnderControl )
					{
						//save old data
						GameMap.Instance.DoFunction( "GetControlCameraEnabled", new GameMap.ResultDelegate( InitControlCameraEnabled ) );
						GameMap.Instance.DoFunction( "GetCameraPos", new GameMap.ResultDelegate( InitCameraPosition ) );
						GameMap.Instance.DoFunction( "GetCameraDirection", new GameMap.ResultDelegate( InitCameraDirection ) );
						
						IsShaking = true;
						ShakeTime = 0;
					}

					// The sound repeats once more than 16 units have passed since it last played.
					if( SoundEarthQuakeTime > 16 )
					{
						Owner.PlaySound( "HO/Sounds/volcano_earthquake.ogg" );
						SoundEarthQuakeTime = 0;
					}
				}
			}
		}

		public void Render( Camera camera )
		{
			if( IsShaking )
			{
				GameMap.Instance.DoFunction( "IsCameraUnderControl", new GameMap.ResultDelegate( InitIsCameraUnderControl ) );
				if( !IsCameraUnderControl )
				{
					Vec3 position;
					// camera movement during trembling
					position = cameraOrigPos
						+ Vec3.Multiply( util.NextFloat( new Random(), -1, 1 ), cameraOrigDirLeft )
						+ Vec3.Multiply( util.NextFloat( new Random(), -1, 1 ), cameraOrigDirUp );
					GameMap.Instance.DoFunction( "SetCameraPos", position );
				}
			}
		}

		public void Click()
		{
			// Clicks at any other status, including 0 while shaking, do nothing.
			if( Owner.Status == 1 )
			{
				util.RemoveNote( "a10" );

				Owner.Status = 2;
				util.ObjectSetStatus( "l6_Dragon01", 4 );
				util.SayNPC( "dragon-red", "dragon01e01" );

				util.StepProgress();

				util.AvatarHelp( "" );

				// Camera control is switched off after the dragon takes over.
				GameMap.Instance.DoFunction( "ControlCameraEnabled", false );

				util.Exec( "Skip hide" );
			}
		}

		/// <summary>
		/// Flags that are not null are parsed from their string form, so a value other than "True"
		/// or "False" makes Boolean.Parse throw.
		/// </summary>
		public void InitControlCameraEnabled( object flag )
		{
			if( flag != null )
				ControlCameraEnabledOld = Boolean.Parse( flag.ToString() );
		}
	}
}
