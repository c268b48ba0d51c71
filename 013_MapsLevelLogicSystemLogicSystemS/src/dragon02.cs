/*
 * Runs a talking object that is hidden and at status 0 when created outside World serialization
 * mode. When its path track finishes, TrackFinished shows no "Appear" particles, sets status 1 and
 * enables it. Clicks then say "dragon6" once, moving to status 2, and "dragon7" after that.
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
    public class dragon02 : LogicEntityObject
    {
        private HOCollected __ownerEntity;

        public dragon02( HOCollected ownerEntity )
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
            // World mode keeps the saved status and visibility and only raises GlobalHelpIndex.
            // Other modes reset the status to 0 and hide the owner.
            if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
            {
                if (util.GlobalHelpIndex < Owner.HelpIndex)
                    util.GlobalHelpIndex = Owner.HelpIndex;
            }
            else
            {
                Owner.Status = 0;
                Owner.Visible = false;
            }
        }

        public void Click()
        {
            // Disabled owners and statuses other than 1 and 2 produce no speech.
            if( Owner.Enabled )
            {
                if( Owner.Status == 1 )
                {
                    util.SayNPC( "Dragon-green", "dragon6" );
                    Owner.Status = 2;
                }
                else if( Owner.Status == 2 )
                {
                    util.SayNPC( "Dragon-green", "dragon7" );
                }
            }
        }

        public void TrackFinished()
        {
            // Runs "Skip hide" through util.Exec and hides the "Appear" particles before the state
            // changes.
            util.Exec( "Skip hide" );
            util.ObjectHideParticles( Owner.Name, "Appear" );
            Owner.Status = 1;
            Owner.Enabled = true;
            // Status and Enabled are set before OnClick, so a click handled now finds the state in
            // which Click plays "dragon6" and moves to status 2.
            Owner.OnClick();
        }

        #endregion
    }
}
