/*
 * Spins a plain MapObject owner the same way as background: each Tick, fired by the owner's event
 * while a logic system manager exists, lowers rot by TickDelta.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class bg : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private Engine.MapSystem.MapObject __ownerEntity;
		
		public bg( Engine.MapSystem.MapObject ownerEntity ) : base( ownerEntity )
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
		
		public Engine.MapSystem.MapObject Owner
		{
			get
			{
				return __ownerEntity;
			}
		}
		
		public float rot = 0f ;
		
		
		public void Tick(  )
		{
			if( Engine.EntitySystem.Entity.TickDelta < 0.05f )
			{
				// rot only ever decreases, so -rot in the third angle component grows steadily,
				// and skipped long ticks leave it unchanged.
				rot = rot - 1 * Engine.EntitySystem.Entity.TickDelta;
				Owner.Rotation = new Engine.MathEx.Angles( 0.0f , 0.0f , -rot ).ToQuat(  );
			}
		}
	}
}
