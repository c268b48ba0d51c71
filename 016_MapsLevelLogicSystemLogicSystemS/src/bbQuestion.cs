/*
 * Makes an HOCollected bob and squash. Tick advances a phase, and each Render turns that phase
 * into a 0 to 1 factor that shrinks X and Y, stretches Z and lifts the object above the position
 * recorded at creation. PostCreated records position and scale only for a new entity, and the
 * three fields are serialized so a loaded entity keeps them.
 */
using System;
using Engine.MathEx;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class bbQuestion : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public bbQuestion( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) PostCreated( loaded ); };
			ownerEntity.Render += delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) Render( camera ); };
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) Tick(); };
		}
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		[Engine.EntitySystem.Entity.FieldSerializeAttribute]
		public float offset;
		[Engine.EntitySystem.Entity.FieldSerializeAttribute]
		public Vec3 origPos;
		[Engine.EntitySystem.Entity.FieldSerializeAttribute]
		public Vec3 origScale;

		public void PostCreated( bool loaded )
		{
			if ( !loaded )
			{
				offset = 0;
				origPos = Owner.Position;
				origScale = Owner.Scale;
			}
			Owner.AddTimer();
		}
		public void Render( Engine.Renderer.Camera camera )
		{
			Vec3 pos0 = new Vec3( 0, 0, 0 );
			Vec3 pos1 = new Vec3( 0, 0, 0.4f );
			// o follows cos, so it is 1 at phase 0, 0 at π and 1 again at 2π. At o = 1 the scale
			// is 0.75, 0.75 and 1.25 of the original and the lift is 0.4 on Z. At 3.5 per second,
			// one cycle takes about 1.8 seconds.
			float o = ( (float)Math.Cos( offset ) + 1 ) / 2;

			Vec3 s = Owner.Scale;
			s.X = origScale.X - origScale.X * 0.25f * o;
			s.Y = origScale.Y - origScale.Y * 0.25f * o;
			s.Z = origScale.Z + origScale.Z * 0.25f * o;
			Owner.Scale = s;

			Vec3 p = Vec3.Lerp( pos0, pos1, o );
			Owner.Position = origPos + p;
		}

		public void Tick()
		{
			offset += Engine.EntitySystem.Entity.TickDelta * 3.5f;
		}
	}
}
