/*
 * Reacts to a bullet hitting the owner. At the hit point it wakes the physics bodies of every map
 * object within 20 units and spawns an l10Explosion there. Unlike the box script, it leaves the
 * island itself in place.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class island : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public island( GameEntities.HOCollected ownerEntity ) : base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.DoOnHitBullet += delegate ( GameEntities.Dynamic  __entity, Engine.MathEx.Vec3 a_pos )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					DoOnHitBullet(a_pos);
				}
			};
		}
		
		public new GameEntities.HOCollected Owner
		{
			get{ return __ownerEntity; }
		}
		
		public void DoOnHitBullet(Engine.MathEx.Vec3 a_pos)
		{
			float radius = 20.0f;

			// The sphere is centred on a_pos, the impact point, not on the island's position, and
			// its radius is twice the box's.
			Engine.MathEx.Sphere surroundingSphere = new Engine.MathEx.Sphere(a_pos, radius);

			Engine.MapSystem.Map.Instance.GetObjects(surroundingSphere,
				delegate(Engine.MapSystem.MapObject obj)
				{
					if( obj.PhysicsModel != null )
					{
						foreach( Engine.PhysicsSystem.Body body in obj.PhysicsModel.Bodies )
							body.Sleeping = false;
					}
				});

			Engine.MapSystem.MapObject explosion = (Engine.MapSystem.MapObject)Engine.EntitySystem.Entities.Instance.Create(
				"l10Explosion", Engine.MapSystem.Map.Instance );

			if( explosion != null )
			{
				explosion.Position = a_pos;
				explosion.PostCreate();
			}
		}
	}
}
