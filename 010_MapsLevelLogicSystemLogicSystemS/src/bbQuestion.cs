/*
 * Animates a marker object with a repeating squash-and-bob. Tick advances a phase angle, Render
 * derives scale and height from it each frame, and PostCreated records the rest pose the animation
 * is measured from. The pose and the angle are serialized fields. A loaded map therefore keeps the
 * stored rest pose instead of sampling one that is already animated.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using GameEntities;
using Engine.Renderer;
using GameCommon;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines logic script for the <see cref="bbQuestion"/> map object.
	/// </summary>
	public class bbQuestion : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public HOCollected Owner { get { return __ownerEntity; } }

		/// <summary>
		/// Initializes the <see cref="bbQuestion"/> script.
		/// </summary>
		/// <param name="ownerEntity">Owner entity.</param>
		public bbQuestion( HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//subscribe to Entity events
			ownerEntity.Tick += delegate( Entity __entity )
            {
                if (LogicSystemManager.Instance != null)
                    Tick();
            };

			//subscribe to MapObject events
			ownerEntity.Render += delegate( MapObject __entity, Camera camera )
            {
                if (LogicSystemManager.Instance != null)
                    Render(camera);
            };

			//subscribe to Entity events
			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
            {
                if (LogicSystemManager.Instance != null)
                    PostCreated(loaded);
            };
		}

		[Entity.FieldSerialize]
		public float offset;
		[Entity.FieldSerialize]
		public Vec3 origPos;
		[Entity.FieldSerialize]
		public Vec3 origScale;


        public void Tick()
		{
            // The angle grows by 3.5 radians per second of tick time, so one full cycle takes
            // about 2π/3.5 ≈ 1.8 seconds.
            offset += Entity.TickDelta * 3.5f;
		} 

		public void Render(Camera camera)
		{
            Vec3 start = new Vec3(0.0f, 0.0f, 0.0f);
            Vec3 end = new Vec3(0.0f, 0.0f, 0.4f);
            // Phase maps cos onto 0..1. At offset 0 it is 1, which gives X and Y at 75%, Z at 125%
            // and a 0.4 lift along Z. At offset π it is 0, which is the rest pose.
            float phase = ((float)Math.Cos(offset) + 1.0f) / 2.0f;

            Vec3 scale = Owner.Scale;
            scale.X = origScale.X - origScale.X * 0.25f * phase;
            scale.Y = origScale.Y - origScale.Y * 0.25f * phase;
            scale.Z = origScale.Z + origScale.Z * 0.25f * phase;
            Owner.Scale = scale;
            
            Vec3 delta = Vec3.Lerp(start, end, phase);
            Owner.Position = origPos + delta;
		}

		public void PostCreated( bool loaded )
		{
            offset = 0;
            if( !loaded )
            {
                // Only a fresh creation samples the current pose; on load the serialized origPos
                // and origScale are kept.
                origPos = Owner.Position;
                origScale = Owner.Scale;
            }
            Owner.AddTimer();
		}
	}
}
