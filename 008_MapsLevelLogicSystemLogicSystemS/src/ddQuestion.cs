/*
 * Makes a collected object bob and squash in place. Tick advances a phase at 3.5 per second.
 * Render turns that phase into a scale and a lift above the stored origin. PostCreated sets the
 * origin and the phase for a new object. Both fields are serialized, so a loaded object keeps
 * them.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.EntitySystem.LogicSystem;
using Engine.Renderer;
using Engine.MathEx;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class ddQuestion : LogicEntityObject
    {
        HOCollected __ownerEntity;
        [Entity.FieldSerialize]
        public float offset;
        [Entity.FieldSerialize]
        public Vec3 origPos;

        public ddQuestion(HOCollected ownerEntity)
            : base(ownerEntity)
        {
            __ownerEntity = ownerEntity;
            ownerEntity.Render += delegate(MapObject __entity, Camera camera)
            {
                if (LogicSystemManager.Instance != null)
                    Render(camera);
            };
            ownerEntity.Tick += delegate(Entity __entity)
            {
                if (LogicSystemManager.Instance != null)
                    Tick();
            };
            ownerEntity.PostCreated += delegate(Entity __entity, bool loaded)
            {
                if (LogicSystemManager.Instance != null)
                    PostCreated(loaded);
            };
        }

        public HOCollected Owner
        {
            get { return __ownerEntity; }
        }
        public void Render(Camera camera)
        {
            Vec3 one = new Vec3(0, 0, 0);
            Vec3 two = new Vec3(0, 0, 0.4f);
            // temp goes from 1 at offset 0 down to 0 at offset pi and back up. One full cycle is
            // 2pi/3.5, about 1.8 seconds.
            float temp = (float)(Math.Cos(offset) + 1) / 2;
            Vec3 scale = Owner.Scale;
            scale.X = 1 - (0.25f * temp);
            scale.Y = 1 - (0.25f * temp);
            // At temp 1 the object is 0.75 wide and 1.25 tall. At temp 0 it is back to unit scale.
            scale.Z = 1 + (0.25f * temp);
            Owner.Scale = scale;
            Vec3 posOffset = Vec3.Lerp(one, two, temp);
            // Position is rebuilt from origPos every frame instead of being added to, so the lift
            // of up to 0.4 on Z never builds up.
            Owner.Position = origPos + posOffset;
        }

        public void Tick()
        {
            offset += Entity.TickDelta * 3.5f;
        }

        public void PostCreated(bool loaded)
        {
            if (!loaded)
            {
                offset = 0;
                origPos = Owner.Position;
            }
            Owner.AddTimer();
        }

    }
}
