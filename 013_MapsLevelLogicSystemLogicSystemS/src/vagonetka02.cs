/*
 * Script for a moving object that gets a timer on creation and calls util.CheckAlmazState when
 * clicked while enabled. When its path track finishes, it tries to hide its "almaz" mesh. If that
 * succeeds, it shows and enables l6_almaz02_0 and disables itself, so later clicks do nothing.
 */
using Engine;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.EntitySystem.LogicSystem;
using Engine.PhysicsSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class vagonetka02 : LogicEntityObject
    {
        private HOCollected __ownerEntity;

        public vagonetka02( HOCollected ownerEntity )
            : base( ownerEntity )
        {
            __ownerEntity = ownerEntity;

            ownerEntity.PostCreated += delegate ( Entity __entity, bool loaded )
            {
                if( LogicSystemManager.Instance != null )
                    PostCreated( loaded );
            };

            ownerEntity.Click += delegate( Dynamic __entity )
            {
                if( LogicSystemManager.Instance != null )
                    Click();
            };
            ownerEntity.TrackFinished += delegate( Dynamic __entity )
            {
                if( LogicSystemManager.Instance != null )
                    TrackFinished();
            };
        }

        new public HOCollected Owner
        {
            get { return __ownerEntity; }
        }

        #region Event handlers

        public void PostCreated( bool loaded )
        {
            // AddTimer runs in every serialization mode. Only the GlobalHelpIndex raise depends on
            // World mode.
            Owner.AddTimer();
            if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
            {
                if (util.GlobalHelpIndex < Owner.HelpIndex)
                    util.GlobalHelpIndex = Owner.HelpIndex;
            }
        }

        public void Click()
        {
            if (Owner.Enabled)
            {
                util.CheckAlmazState();
            }
        }

        public void TrackFinished()
        {
            // The rest runs only if ObjectHideMesh reports true, so a false result leaves
            // l6_almaz02_0 untouched and the owner still enabled.
            if( util.ObjectHideMesh( Owner.Name, "almaz" ) )
            {
                util.ObjectShow( "l6_almaz02_0" );
                util.ObjectEnable( "l6_almaz02_0" );
                Owner.Enabled = false;
            }
        }

        #endregion
    }
}
