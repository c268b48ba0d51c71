/*
 * Moves the owner's attached mesh objects into render queue group TransparentAlphaBlend, then
 * stops. The flag starts false and becomes true after the first mesh object is changed. Every mesh
 * found in that same pass is changed, and later ticks return at once. If no mesh object exists
 * yet, the check repeats each tick.
 */
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.EditorInternal;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic of <see cref="GameEntities.HOCollected"/> entity type.
	/// </summary>
	public class waterfall : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public waterfall( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Tick += delegate( Entity __entity ) { if( LogicSystemManager.Instance != null ) { Tick(); } }; 
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		/// <summary>
		/// One-shot guard; being public, it can be reset to run the pass again.
		/// </summary>
		public bool flag;

	  public void Tick()
			  {
			if(flag)return;
			  // The loop continues after flag is set, so all attached meshes in this pass get the
			  // new group.
			  foreach( MapObjectAttachedObject attachedObject in Owner.AttachedObjects )
			  {
				  MapObjectAttachedMesh attachedMesh = attachedObject as MapObjectAttachedMesh;
				  if( attachedMesh != null )
				  {
					  Engine.Renderer.MeshObject meshObject = attachedMesh.MeshObject;
					  if( meshObject != null )
					  {
						  meshObject.RenderQueueGroup = Engine.Renderer.RenderQueueGroups.TransparentAlphaBlend;
						flag = true;
					  }
				  }
			  }
          }
	}
}
