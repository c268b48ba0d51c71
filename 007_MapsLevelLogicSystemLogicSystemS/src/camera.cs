/*
 * Turns a map object every frame to face a point stored as text in its TextUserData, and writes
 * the resulting angles into the object's Name.
 */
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
	public class camera : LogicEntityObject
    {
        private Engine.MapSystem.MapObject __ownerEntity;

        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public camera(Engine.MapSystem.MapObject ownerEntity)
            :
            base(ownerEntity)

        {
            __ownerEntity = ownerEntity;

            ownerEntity.Render += delegate(Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera) { if (Engine.EntitySystem.LogicSystemManager.Instance != null) Render(camera); };
        }

        public Engine.MapSystem.MapObject Owner { get { return __ownerEntity; } }

        public void Render(Engine.Renderer.Camera camera)
        {
            // Objects without TextUserData are left untouched; otherwise the text is parsed each
            // frame as the world point to look at.
            if (Owner.TextUserData != null)
            {
                Vec3 dir = Vec3.Parse(Owner.TextUserData);
                // The direction is the target minus the object's own position, normalised, then
                // turned into a rotation with Z kept as up. The same rotation is converted to
                // Angles only to produce the Name string.
                Vec3 dirn = dir - Owner.Position;
                dirn = dirn.GetNormalize();
                Quat q = Quat.FromDirectionZAxisUp(dirn);

                Angles ang = Quat.FromDirectionZAxisUp(dirn).ToAngles();
                Owner.Name = ang.ToString();
                Owner.Rotation = q;
            }
        }
	}
}
