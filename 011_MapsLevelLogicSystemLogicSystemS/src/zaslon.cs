/*
 * Animates an HOCollected object with a looping squash and bob while its Status is 0. Tick
 * advances offset by 1.5 per unit of TickDelta. Render turns offset into a factor between 0 and 1
 * through a cosine and applies it to scale and position relative to origPos and origScale.
 * PostCreated records those originals and calls AddTimer. The three fields are serialized, so a
 * loaded object resumes from its saved phase.
 */
using System;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class zaslon : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		[Engine.EntitySystem.Entity.FieldSerialize]
		public float offset = 0;
		
		[Engine.EntitySystem.Entity.FieldSerialize]
		public Engine.MathEx.Vec3 origPos;
		
		[Engine.EntitySystem.Entity.FieldSerialize]
		public Engine.MathEx.Vec3 origScale;
		
		public zaslon( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Render += new Engine.MapSystem.MapObject.RenderDelegate( delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera ) 
			{
				if ( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Render( camera );
				}
			} );
			ownerEntity.Tick += new Engine.EntitySystem.Entity.TickDelegate( delegate( Engine.EntitySystem.Entity __entity ) 
			{
				if ( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Tick();
				}
			} );
			ownerEntity.PostCreated += new Engine.EntitySystem.Entity.PostCreateDelegate( delegate( Engine.EntitySystem.Entity __entity, bool loaded ) 
			{
				if ( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					PostCreated( loaded );
				}
			} );
		}
		
		public GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		public void Render(Engine.Renderer.Camera camera)
		{
			if (Owner.Status == 0)
			{
				Engine.MathEx.Vec3 a = new Engine.MathEx.Vec3(0, 0, 0);
				Engine.MathEx.Vec3 b = new Engine.MathEx.Vec3(0, 0, 0.4f);
				
				// k = (cos(offset) + 1) / 2. Offset 0 gives k 1, full squash and a 0.4 rise;
				// offset pi gives k 0, the original pose.
				float k = ((float)Math.Cos(offset) + 1.0f) / 2.0f;
				Engine.MathEx.Vec3 scale = Owner.Scale;
				// At k = 1, X and Y shrink by 15% and Z grows by 15%; for example, origScale
				// (1,1,1) becomes (0.85, 0.85, 1.15).
				scale.X = origScale.X - (origScale.X * 0.15f) * k;
				scale.Y = origScale.Y - (origScale.Y * 0.15f) * k;
				scale.Z = origScale.Z + (origScale.Z * 0.15f) * k;
				Owner.Scale = scale;
				
				Engine.MathEx.Vec3 p = Engine.MathEx.Vec3.Lerp(a, b, k);
				Owner.Position = origPos + p;
			}
		}
		
		public void Tick()
		{
			if (Owner.Status == 0)
			{
				// Once Status leaves 0, offset stops growing and Render stops moving the object,
				// which stays at its last pose.
				offset += Engine.EntitySystem.Entity.TickDelta * 1.5f;
			}
		}
		
		public void PostCreated( bool loaded )
		{
			// origPos and origScale are taken here only on first creation, while the object is at
			// rest. On load the saved values are kept, so the offset is not built on top of itself.
			if ( !loaded )
			{
				offset = 0;
				origPos = Owner.Position;
				origScale = Owner.Scale;
			}
			
			Owner.AddTimer();
		}
	}
}
