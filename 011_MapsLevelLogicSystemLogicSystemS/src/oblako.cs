/*
 * Counter-rotates the owner's attached meshes. PostCreated calls Owner.AddTimer. Each Tick, fired
 * by the owner's event while a logic system manager exists, lowers rot by 100 per unit of
 * TickDelta and applies it to every attached mesh.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class oblako : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public oblako( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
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
		
		public float rot = 0;
		
		public void Tick(  )
		{
			if( Engine.EntitySystem.Entity.TickDelta < 0.05f )
			{
				// Long ticks of 0.05 or more don't advance rot, but the offsets below are still
				// reapplied with the unchanged value.
				rot = rot - 100 * Engine.EntitySystem.Entity.TickDelta;
			}
		
			foreach( Engine.MapSystem.MapObjectAttachedObject attachedObject in Owner.AttachedObjects )
			{
				Engine.MapSystem.MapObjectAttachedMesh attachedMeshObject = attachedObject as Engine.MapSystem.MapObjectAttachedMesh;
				if( attachedMeshObject != null )
				{
					// The mesh aliased Oblako1 turns by -rot and every other mesh by rot, so they
					// spin in opposite directions about the third angle component.
					if( attachedObject.Alias == "Oblako1" )
					{
						attachedMeshObject.RotationOffset = new Engine.MathEx.Angles( 0 , 0 , -rot ).ToQuat(  );
					}
					else
					{
						attachedMeshObject.RotationOffset = new Engine.MathEx.Angles( 0 , 0 , rot ).ToQuat(  );
					}
		
				}
			}
		}
		
		public void PostCreated( bool loaded )
		{
			Owner.AddTimer(  );
		}
	}
}
