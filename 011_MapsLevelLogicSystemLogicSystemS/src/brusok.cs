/*
 * Turns the owner to a yaw of 90 and back through a four-state cycle kept in Owner.Status: 0
 * resting, 1 turning out, 2 turned, 3 turning back. Click starts a turn only from 0 or 2. Tick
 * advances states 1 and 3. PostCreated calls Owner.AddTimer once the entity exists.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class brusok : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public brusok( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
		
			ownerEntity.Click += delegate ( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click(  );
				}
		
			};
		
			ownerEntity.Tick += delegate ( Engine.EntitySystem.Entity __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Tick(  );
				}
		
			};
		
			ownerEntity.PostCreated += delegate ( Engine.EntitySystem.Entity __entity , bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					PostCreated( loaded );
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
			// Clicks during a turn (1 or 3) and any other status value change nothing, so a turn
			// can't be reversed midway.
			if( Owner.Status == 0 )
			{
				Owner.Status = 1;
			}
			else if( Owner.Status == 1 )
			{
				return;
			}
			else if( Owner.Status == 2 )
			{
				Owner.Status = 3;
			}
			else if( Owner.Status == 3 )
			{
				return;
			}
		
		}
		public void Tick(  )
		{
			// At 100 per unit of TickDelta, a full 0-to-90 turn takes 0.9 in TickDelta, e.g. 45
			// ticks of 0.02.
			float speed = 100f;
			if( Owner.Status == 0 )
			{
				return;
			}
			else if( Owner.Status == 1 )
			{
				Engine.MathEx.Quat quat = Owner.Rotation;
				Engine.MathEx.Angles ang = quat.ToAngles(  );
				ang.Yaw = ang.Yaw + speed * Engine.EntitySystem.Entity.TickDelta;
				// Clamping drops the overshoot of the last step, e.g. yaw 89 plus 2 becomes 90,
				// and moves the cycle to state 2.
				if( ang.Yaw >= 90f )
				{
					ang.Yaw = 90f;
					Owner.Status = 2;
				}
				Owner.Rotation = ang.ToQuat(  );
			}
			else if( Owner.Status == 2 )
			{
				return;
			}
			else if( Owner.Status == 3 )
			{
				// Yaw is read back from the current rotation each tick rather than from a stored
				// value.
				Engine.MathEx.Angles ang = Owner.Rotation.ToAngles(  );
				ang.Yaw = ang.Yaw - speed * Engine.EntitySystem.Entity.TickDelta;
				// Same clamp on the way back: yaw below 0 is set to 0 and the cycle returns to
				// state 0.
				if( ang.Yaw <= 0f )
				{
					ang.Yaw = 0f;
					Owner.Status = 0;
				}
				Owner.Rotation = ang.ToQuat(  );
			}
		}
		
		public void PostCreated( bool loaded )
		{
			Owner.AddTimer(  );
		}
	}
}
