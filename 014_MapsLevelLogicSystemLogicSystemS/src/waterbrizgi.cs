/*
 * Moves the owner's attached particle effects into the HighForParticles render queue group. Each
 * tick it scans the attached objects until at least one particle attachment has a created
 * ParticleSystem.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	using Engine;
	using Engine.EntitySystem;
	using Engine.Renderer;
	using Engine.MapSystem;
	using Engine.MathEx;
	using Engine.FileSystem;
	using GameEntities;

	public class waterbrizgi : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//auto generated code
		GameEntities.HOCollected __ownerEntity;
		public waterbrizgi( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					Tick();
			};
		}

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		//auto generated code

		public bool flag = false;

		public void Tick()
		{
			if (!flag)
			{
				foreach (Engine.MapSystem.MapObjectAttachedObject child in Owner.AttachedObjects)
				{
					MapObjectAttachedParticle obj = child as MapObjectAttachedParticle;
					if (obj != null)
					{
						Engine.Renderer.ParticleSystem splash = obj.ParticleSystem;
						if (splash != null)
						{
							splash.RenderQueueGroup = RenderQueueGroups.HighForParticles;
							// The flag is set inside the loop, so every particle system that is
							// ready in that same tick is still updated. Any that appear in later
							// ticks are not.
							flag = true;
						}
					}
				}
			}
		}
	}
}
