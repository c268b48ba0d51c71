/*
 * Gives the collision body of each mesh attached to the owner the owner's own name once the entity
 * is post-created, which also happens for entities loaded from a saved map. Collision handlers can
 * then match a body by the owning entity's name, as the yadro collision handler does with
 * "l10_BIGtree_0".
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MathEx;
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	//LogicClassDescription for class 'bigtree'
	public class bigtree : LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public bigtree( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			ownerEntity.PostCreated += delegate(Entity __entity, bool loaded)
			{
				if (LogicSystemManager.Instance != null)
					PostCreated(loaded);
			};
		}
		
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void PostCreated(bool loaded)
		{
			foreach (Engine.MapSystem.MapObjectAttachedObject o in Owner.AttachedObjects)
            {
				Engine.MapSystem.MapObjectAttachedMesh am;
				am = o as Engine.MapSystem.MapObjectAttachedMesh;
			    if (am != null)
			    {
			 		Engine.PhysicsSystem.Body body;
			 		body = am.CollisionBody;
			 		if (body != null)
			     		body.Name = Owner.Name;
				}

			}
		}
	}
}
