/*
 * Animates the billboards attached to an HOCollected entity with a pulsing squash-and-bob effect.
 * The constructor forwards the owner's Render, Tick and PostCreated events to this object, but
 * only while a LogicSystemManager instance exists. PostCreated resets the phase and the base
 * position and scale, then moves the billboards to render group 80. Tick advances the phase, and
 * Render turns it into scale and position offsets every frame.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class question : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		//constructor
		public question( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			// Keeps the typed owner so that the Owner property, which hides the base one, can
			// return it as HOCollected.
			__ownerEntity = ownerEntity;

			//subscribe to events
			ownerEntity.Render += delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					Render( camera );
				}
			};

			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					Tick();
				}
			};
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					PostCreated( loaded );
				}
			};
		}

		public new GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		[Engine.EntitySystem.Entity.FieldSerialize]
		public float offset;
		[Engine.EntitySystem.Entity.FieldSerialize]
		public Engine.MathEx.Vec3 origPos;
		[Engine.EntitySystem.Entity.FieldSerialize]
		public Engine.MathEx.Vec3 origScale;

		public void Render( Engine.Renderer.Camera camera )
		{
			foreach (Engine.MapSystem.MapObjectAttachedObject attachedObject in Owner.AttachedObjects)
			{
				Engine.MapSystem.MapObjectAttachedBillboard b = attachedObject as Engine.MapSystem.MapObjectAttachedBillboard;
				if (b != null)
				{
					
          Engine.MathEx.Vec3 offset1 = new Engine.MathEx.Vec3(0, 0, 0);
          Engine.MathEx.Vec3 offset2 = new Engine.MathEx.Vec3(0, 0, 0.4f);

					// Maps the phase into the range 0 to 1: at offset 0 the factor is 1, and at
					// offset π it is 0.
					float factor = ((float)System.Math.Cos(offset) + 1) / 2;
					Engine.MathEx.Vec3 scaleFactor = b.ScaleOffset;
					// With origScale (1,1,1), a factor of 1 gives 0.75 on X and Y and 1.25 on Z,
					// while a factor of 0 leaves every axis at 1.
					scaleFactor.X = origScale.X - (origScale.X * 0.25f) * factor;
					scaleFactor.Y = origScale.Y - (origScale.Y * 0.25f) * factor;
          scaleFactor.Z = origScale.Z + (origScale.Z * 0.25f) * factor;
					b.ScaleOffset = scaleFactor;

					// Raises the billboard by up to 0.4 on Z above origPos as the factor nears 1.
					Engine.MathEx.Vec3 or  = Engine.MathEx.Vec3.Lerp(offset1, offset2, factor);
					b.PositionOffset = origPos + or;
					
				}
			}
		}

		public void Tick()
		{
			// One full pulse is 2π/3.5, or about 1.8 of accumulated TickDelta.
			offset += Engine.EntitySystem.Entity.TickDelta * 3.50f;
		}

		public void PostCreated( bool loaded )
		{
			// Overwrites the serialized values even when loaded is true, so restored entities also
			// restart from phase 0 at unit scale.
			offset = 0;
			origPos = new Engine.MathEx.Vec3(0, 0, 0);
			origScale = new Engine.MathEx.Vec3(1, 1, 1);

			Owner.AddTimer();

			foreach (Engine.MapSystem.MapObjectAttachedObject attachedObject in Owner.AttachedObjects)
			{
				Engine.MapSystem.MapObjectAttachedBillboard b = attachedObject as Engine.MapSystem.MapObjectAttachedBillboard;
				if (b != null)
				{
					b.RenderQueueGroup = Engine.Renderer.RenderQueueGroups.Group80;
				}
			}
		}
	}
}
