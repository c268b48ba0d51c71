/*
 * Keeps a collected object turning on two axes: each tick adds 60 degrees per second to its roll
 * and 100 to its yaw. Render is subscribed but empty, and PostCreated only calls AddTimer on the
 * owner.
 */
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.EntitySystem.LogicSystem;
using Engine.Renderer;
using Engine.MathEx;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class mushki : LogicEntityObject
    {
        HOCollected __ownerEntity;

        public mushki( HOCollected ownerEntity )
            : base( ownerEntity )
        {
            __ownerEntity = ownerEntity;
            ownerEntity.Render += delegate( MapObject __entity, Camera camera )
            {
                if( LogicSystemManager.Instance != null )
                    Render( camera );
            };
            ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
            {
                if( LogicSystemManager.Instance != null )
                    PostCreated( loaded );
            };
            ownerEntity.Tick += delegate( Entity __entity )
            {
                if( LogicSystemManager.Instance != null )
                    Tick();
            };
        }

        public HOCollected Owner
        {
            get { return __ownerEntity; }
        }

        public void Render( Camera camera )
        {

        }

        public void PostCreated( bool loaded )
        {
            Owner.AddTimer();
        }

        public void Tick()
        {
            Quat quat = Owner.Rotation;
            // The rotation is read back each tick, so changes made to Rotation elsewhere are kept
            // and built on.
            Angles ang = quat.ToAngles();
            ang.Roll += 60 * Entity.TickDelta;
            ang.Yaw += 100 * Entity.TickDelta;
            // Wraps the angles into the 0 to 360 range so they do not grow without limit; for
            // example, a yaw of 370 becomes 10.
            ang.Normalize360();
            quat = ang.ToQuat();
            Owner.Rotation = quat;
        }

    }
}
