/*
 * Moves the owner along a route of named map curves, with Owner.Status as the stage. Click starts
 * path movement and disables the listed objects. Each TrackFinished picks the next curve from one
 * brusok object's status, advancing to stages 1–5, going to 99 on a failure curve, or calling Lost
 * at once. Lost sets 199, after which Tick waits for the owner to become invisible, then puts it
 * back on MozgCurve0 and re-enables the objects. Stage 5 ends in Finish at 299.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class mozg1 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public mozg1( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
		
			ownerEntity.Click += delegate ( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click(  );
				}
		
			};
		
			ownerEntity.TrackFinished += delegate ( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					TrackFinished(  );
				}
		
			};
		
			ownerEntity.Tick += delegate ( Engine.EntitySystem.Entity __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Tick(  );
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
			// No curve is assigned here, so movement uses whatever MapCurve is already set, e.g.
			// MozgCurve0 after a reset in Tick.
			Owner.AddTimer(  );
			Owner.MoveOnPath = GameEntities.MoveTypes.PathAnimDist;
			Owner.RotateOnPath = GameEntities.RotateTypes.CurveMesh;
			// A click after a loss returns the stage to 0, so the next TrackFinished starts the
			// route over.
			if( Owner.Status == 199 )
				Owner.Status = 0;
			string[] objects = new string[] { "brusok01_0", "brusok02_0", "brusok03_0", "brusok04_0", "brusok05_0", "brusok06_0", "mozg1_0" };
			// The list includes the owner mozg1_0 as well as the six brusok objects.
			util.ObjectsDisable( objects );
		}
		
		public void TrackFinished(  )
		{
			GameEntities.RotateTypes rotateType = GameEntities.RotateTypes.CurveMesh;
			// The sound plays on every finished track, including after a loss.
			Owner.PlaySound( "HO/Sounds/witch_woodhead.ogg" );
			// A track finishing after Lost has set 199 changes nothing more.
			if( Owner.Status == 199 )
				return;
			if( Owner.Status == 0 )
			{
				// Stage 0 passes only if brusok04_0 has Status 0. Otherwise MozgCurve1a plays, and
				// status 99 makes the next TrackFinished fall to the final else and call Lost.
				if( util.ObjectGetStatus( "brusok04_0" ) == 0 )
				{
					Owner.MapCurve = Engine.EntitySystem.Entities.Instance.GetByName( "MozgCurve1" ) as Engine.MapSystem.MapCurve;
					Owner.Status = 1;
				}
				else
				{
					Owner.MapCurve = Engine.EntitySystem.Entities.Instance.GetByName( "MozgCurve1a" ) as Engine.MapSystem.MapCurve;
					Owner.Status = 99;
				}
				Owner.MoveOnPath = GameEntities.MoveTypes.PathAnimDist;
				Owner.RotateOnPath = rotateType;
				// Resetting MoveTime follows the newly assigned curve from zero.
				Owner.MoveTime = 0;
			}
			else if( Owner.Status == 1 )
			{
				if( util.ObjectGetStatus( "brusok02_0" ) == 0 )
				{
					Owner.MapCurve = Engine.EntitySystem.Entities.Instance.GetByName( "MozgCurve2" ) as Engine.MapSystem.MapCurve;
					Owner.Status = 2;
					Owner.MoveOnPath = GameEntities.MoveTypes.PathAnimDist;
					Owner.RotateOnPath = rotateType;
					Owner.MoveTime = 0;
				}
				else
				{
					// No failure curve plays here; Lost runs at once and overwrites 99 with 199.
					Owner.Status = 99;
					Lost(  );
				}
			}
			else if( Owner.Status == 2 )
			{
				if( util.ObjectGetStatus( "brusok06_0" ) == 0 )
				{
					Owner.MapCurve = Engine.EntitySystem.Entities.Instance.GetByName( "MozgCurve3" ) as Engine.MapSystem.MapCurve;
					Owner.Status = 3;
				}
				else
				{
					Owner.MapCurve = Engine.EntitySystem.Entities.Instance.GetByName( "MozgCurve3a" ) as Engine.MapSystem.MapCurve;
					Owner.Status = 99;
				}
				Owner.MoveOnPath = GameEntities.MoveTypes.PathAnimDist;
				Owner.RotateOnPath = rotateType;
				Owner.MoveTime = 0;
			}
			else if( Owner.Status == 3 )
			{
				// Unlike the other stages, this one goes on only when brusok03_0 is non-zero.
				if( util.ObjectGetStatus( "brusok03_0" ) == 0 )
				{
					Owner.Status = 99;
					Lost(  );
				}
				else
				{
					Owner.MapCurve = Engine.EntitySystem.Entities.Instance.GetByName( "MozgCurve4" ) as Engine.MapSystem.MapCurve;
					Owner.Status = 4;
					Owner.MoveOnPath = GameEntities.MoveTypes.PathAnimDist;
					Owner.RotateOnPath = rotateType;
					Owner.MoveTime = 0;
				}
			}
			else if( Owner.Status == 4 )
			{
				// Stage 4 has no check and always moves on to MozgCurve5.
				Owner.MapCurve = Engine.EntitySystem.Entities.Instance.GetByName( "MozgCurve5" ) as Engine.MapSystem.MapCurve;
				Owner.MoveOnPath = GameEntities.MoveTypes.PathAnimDist;
				Owner.RotateOnPath = rotateType;
				Owner.MoveTime = 0;
				Owner.Status = 5;
			}
			else if( Owner.Status == 5 )
			{
				Finish(  );
				// Finish already sets 299; this repeats the same value.
				Owner.Status = 299;
			}
			else
			{
				// Status 99, left after a failure curve, and any unlisted value end here.
				Lost(  );
			}
		
		}
		
		public void Lost(  )
		{
			// 199 is the lost state that Click, TrackFinished and Tick all check.
			Owner.Status = 199;
			Owner.MoveOnPath = GameEntities.MoveTypes.None;
			Owner.RotateOnPath = GameEntities.RotateTypes.None;
			util.Say( "Surprise" , "mozg_lost" );
			Owner.ObjectCollected(  );
		}
		
		/// <summary>
		/// Accumulated spin for the attached meshes; it only grows, by 150 per unit of TickDelta,
		/// e.g. 3 per tick of 0.02.
		/// </summary>
		public float rot = 0;
		
		public void Tick(  )
		{
			if( Owner.Status == 199 )
			{
				// The reset waits until the owner is no longer visible.
				if( Owner.Visible == false )
				{
					Owner.MapCurve = Engine.EntitySystem.Entities.Instance.GetByName( "MozgCurve0" ) as Engine.MapSystem.MapCurve;
					// The reset curve is played by time (PathAnimTime), while route stages use
					// PathAnimDist.
					Owner.MoveOnPath = GameEntities.MoveTypes.PathAnimTime;
					Owner.RotateOnPath = GameEntities.RotateTypes.CurveMesh;
					Owner.MoveTime = 0;
					string[] objects = new string[] { "brusok01_0", "brusok02_0", "brusok03_0", "brusok04_0", "brusok05_0", "brusok06_0", "mozg1_0" };
					util.ObjectsEnable( objects );
					Owner.Enabled = true;
					Owner.ObjectShow( 1f );
					Owner.RemoveHideParticles(  );
				}
			}
			else
			{
				// Spin runs only while path rotation is CurveMesh, which Lost and Finish clear to
				// None.
				if( Owner.RotateOnPath == GameEntities.RotateTypes.CurveMesh )
				{
					if( Engine.EntitySystem.Entity.TickDelta < 0.05f )
					{
						rot = rot + 150f * Engine.EntitySystem.Entity.TickDelta;
					}
		
					foreach( Engine.MapSystem.MapObjectAttachedObject attachedObject in Owner.AttachedObjects )
					{
						Engine.MapSystem.MapObjectAttachedMesh attachedMeshObject = attachedObject as Engine.MapSystem.MapObjectAttachedMesh;
						if( attachedMeshObject != null )
						{
							// Every attached mesh gets the same offset, turning about the second
							// angle component.
							attachedMeshObject.RotationOffset = new Engine.MathEx.Angles( 0f , -rot , 0f ).ToQuat(  );
						}
					}
				}
			}
		}
		
		public void Finish(  )
		{
			Owner.Status = 299;
			Owner.MoveOnPath = GameEntities.MoveTypes.None;
			Owner.RotateOnPath = GameEntities.RotateTypes.None;
			util.Say( "mozg_finish" );
			Owner.ObjectCollected(  );
			// mozg2_0 is shown but left disabled.
			GameEntities.HOCollected HOObject = Engine.EntitySystem.Entities.Instance.GetByName( "mozg2_0" ) as GameEntities.HOCollected;
			if( HOObject != null )
			{
				HOObject.ObjectShow( 1f );
				HOObject.Enabled = false;
			}
			util.ObjectEnable( "badtree_0" );
			util.StrikeoutNote( "f1" );
		}
	}
}
