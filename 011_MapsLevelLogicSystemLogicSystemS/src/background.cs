/*
 * Spins the owner about one axis. The constructor hooks the owner's Tick event, which runs Tick
 * only while a logic system manager exists, and each Tick lowers rot and writes -rot as the
 * owner's rotation.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class background : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public background( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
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
		
		public float rot = 0f ;
		
		
		public void Tick(  )
		{
			// Ticks with a delta of 0.05 or more are skipped, so a long frame never jumps the
			// angle; at a delta of 0.02, rot falls by 0.02.
			if( Engine.EntitySystem.Entity.TickDelta < 0.05f )
			{
				rot = rot - 1 * Engine.EntitySystem.Entity.TickDelta;
				Owner.Rotation = new Engine.MathEx.Angles( 0.0f , 0.0f , -rot ).ToQuat(  );
			}
		}
	}
}
