/*
 * Moves the owner's attached particle systems into render queue group TransparentAlphaBlend2, then
 * stops. The flag starts false and becomes true after the first particle system is changed. Every
 * particle system found in that same pass is changed, and later ticks return at once. If none is
 * available yet, the check repeats each tick.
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
	public class waterbrizgi : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public waterbrizgi( HOCollected ownerEntity )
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
		/// One-shot guard; being public, it can be reset so the pass runs again on the next tick.
		/// </summary>
		public bool flag;

	  public void Tick()
			  {
			if(flag)return;
			  // The loop continues after flag is set, so all attached particle systems in this
			  // pass get the new group.
			  foreach( MapObjectAttachedObject attachedObject in Owner.AttachedObjects )				  {
				  MapObjectAttachedParticle attachedMesh = attachedObject as MapObjectAttachedParticle;
				  if( attachedMesh != null )
				  {
					  Engine.Renderer.ParticleSystem meshObject = attachedMesh.ParticleSystem;
					  if( meshObject != null )
					  {
						  meshObject.RenderQueueGroup = Engine.Renderer.RenderQueueGroups.TransparentAlphaBlend2;
						flag = true;
					  }
				  }
			  }
          }
	}
}
