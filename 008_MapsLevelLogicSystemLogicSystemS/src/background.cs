/*
 * Spins a collected object by adding to an angle each tick and applying it as the third component
 * of an Angles rotation. PostCreated sets the angle back to zero.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class background : LogicEntityObject
    {
        HOCollected __ownerEntity;
        /// <summary>
        /// The angle built up so far, growing by 0.5 for each second of tick time.
        /// </summary>
        public float rot;

        public background( HOCollected ownerEntity )
            : base( ownerEntity )
        {
            __ownerEntity = ownerEntity;
            ownerEntity.Tick += delegate( Entity __entity )
            {
                if( LogicSystemManager.Instance != null )
                    Tick();
            };
            ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
            {
                if( LogicSystemManager.Instance != null )
                    PostCreated( loaded );
            };
        }

        public HOCollected Owner
        {
            get { return __ownerEntity; }
        }

        public void Tick()
        {
            // Ticks of 0.05 seconds or longer are skipped, so a long stall does not make the spin
            // jump forward.
            if( Entity.TickDelta < 0.05f )
            {
                rot += 0.5f * Entity.TickDelta;
                Owner.Rotation = new Angles( 0, 0, -rot ).ToQuat();
            }
        }

        public void PostCreated( bool loaded )
        {
            rot = 0;
        }

    }
}
