/*
 * Makes the billboards attached to a collectible object pulse in the GUI render queue. Once the
 * object is created, the billboards move to the Gui group. Each tick advances a phase value, and
 * each render turns that phase into a squash-and-rise of scale and position. The constructor hooks
 * three engine events and forwards each one only while a LogicSystemManager instance exists. Tick
 * and Render share the offset field, and origPos and origScale are the rest pose the animation is
 * measured from.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.PhysicsSystem;
using Engine.Renderer;
using Engine.FileSystem;
using Engine.MapSystem;
using GameCommon;
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public class bbQuestion : LogicEntityObject
    {
        private GameEntities.HOCollected __ownerEntity;

        [Engine.EntitySystem.Entity.FieldSerialize]
        public float offset;

        [Engine.EntitySystem.Entity.FieldSerialize]
        public Vec3 origPos;

        [Engine.EntitySystem.Entity.FieldSerialize]
        public Vec3 origScale;

        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public bbQuestion(GameEntities.HOCollected ownerEntity)
            :
            base(ownerEntity)

        {
            __ownerEntity = ownerEntity;

            ownerEntity.PostCreated += delegate(Engine.EntitySystem.Entity __entity, bool loaded) { if (Engine.EntitySystem.LogicSystemManager.Instance != null) PostCreated(loaded); };

            ownerEntity.Render += delegate(Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera) { if (Engine.EntitySystem.LogicSystemManager.Instance != null) Render(camera); };

            ownerEntity.Tick += delegate(Engine.EntitySystem.Entity __entity) { if (Engine.EntitySystem.LogicSystemManager.Instance != null) Tick(); };
        }

        public GameEntities.HOCollected Owner { get { return __ownerEntity; } }

        public void PostCreated(bool loaded)
        {
            // The rest pose is reset here whether or not loaded is true, so values read back
            // through FieldSerialize are replaced by zero offset, zero position and unit scale.
            offset = 0;
            origPos = new Vec3(0, 0, 0);
            origScale = new Vec3(1, 1, 1);
            Owner.AddTimer();

            foreach (var obj in Owner.AttachedObjects)
            {
                if (obj is MapObjectAttachedBillboard)
                {
                    var bill = ((MapObjectAttachedBillboard)obj);
                    bill.RenderQueueGroup = RenderQueueGroups.Gui;
                }
            }
        }

        public void Render(Engine.Renderer.Camera camera)
        {
            foreach (var obj in Owner.AttachedObjects)
            {
                if (obj is MapObjectAttachedBillboard)
                {
                    Vec3 p1 = new Vec3(0, 0, 0);
                    Vec3 p2 = new Vec3(0, 0, 0.4f);
                    // l runs from 0 to 1 as the cosine swings. Offset 0 gives l = 1, so X and Y
                    // shrink to 0.75 of origScale, Z grows to 1.25 and the billboard sits 0.4
                    // higher. Offset π gives l = 0, which is the rest pose.
                    float l = (float)(Math.Cos(offset) + 1) / 2;
                    Vec3 sc = ((MapObjectAttachedBillboard)obj).ScaleOffset;
                    sc.X = origScale.X - origScale.X * 0.25f * l;
                    sc.Y = origScale.Y - origScale.Y * 0.25f * l;
                    sc.Z = origScale.Z + origScale.Z * 0.25f * l;
                    ((MapObjectAttachedBillboard)obj).ScaleOffset = sc;
                    Vec3 p3 = Vec3.Lerp(p1, p2, l);
                    ((MapObjectAttachedBillboard)obj).PositionOffset = origPos + p3;
                }
            }
        }

        public void Tick()
        {
            // The phase grows by 3.5 per unit of TickDelta, so one full cycle of the pulse takes
            // 2π/3.5 ≈ 1.8 units of accumulated TickDelta.
            offset += (float)Entity.TickDelta * 3.5f;
        }
    }
}
