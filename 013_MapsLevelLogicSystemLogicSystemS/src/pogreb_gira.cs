/*
 * Logic for the Gira object, whose click sets a group of cellar objects moving along their paths.
 * PostCreated builds the group list: this object, four other named objects and l6d_almaz_0. Click
 * later walks that list, so PostCreated must run before any click. When this object's own track
 * finishes at status 0, it sets status 1, disables itself and enables l6d_almaz_0 at status 1 with
 * the next help index.
 */
using Engine;
using Engine.EntitySystem.LogicSystem;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class pogreb_gira : LogicEntityObject
	{
        private GameEntities.HOCollected __ownerEntity;

		public pogreb_gira(GameEntities.HOCollected ownerEntity)
            : base(ownerEntity)
		{
            __ownerEntity = ownerEntity;

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				PostCreated( loaded );
			};

			ownerEntity.TrackFinished += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				TrackFinished( );
			};

			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				Click( );
			};
		}

        public new GameEntities.HOCollected Owner { get { return __ownerEntity; } }

        /// <summary>
        /// Stays null until PostCreated fills it, because the list needs Owner.Name, and the
        /// foreach in Click needs it set.
        /// </summary>
        string[] _objectNames;
        public void PostCreated(bool loaded)
        {
            _objectNames = new string[]
            {
                Owner.Name, "l6d_Skull_0", "l6d_L-hand_0", "l6d_L-Leg-1_0", "l6d_Spine_0", "l6d_almaz_0"
            };

            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex)
                util.GlobalHelpIndex = Owner.HelpIndex;
        }

        public void TrackFinished()
        {
            if (!Owner.Enabled)
                return;

            if (Owner.Status == 0)
            {
                Owner.Status = 1;
                // Disabling here makes later clicks return early, so the group is not set moving
                // again.
                Owner.Enabled = false;
                HOCollected almaz = util.GetObject("l6d_almaz_0");
                if (almaz != null)
                {
                    almaz.Enabled = true;
                    almaz.Status = 1;
                    almaz.HelpIndex = Owner.HelpIndex + 1;
                }
            }
        }

        public void Click()
        {
            if (!Owner.Enabled)
                return;
            if (Owner.Status == 0)
            {
                // Names with no matching object are skipped by the null check, so a missing member
                // does not stop the rest from moving.
                foreach (string name in _objectNames)
                {
                    HOCollected o = util.GetObject(name);
                    if (o != null)
                    {
                        o.AddTimer();
                        o.MoveOnPath = MoveTypes.FollowPoints;
                    }
                }
            }
        }
	};

}
