/*
 * Logic for the rocket in the cellar. PostCreated builds a group of this object, l6d_almaz07_0 and
 * l6d_wolf_0. A click at status 0 shows the rocket's Flame particles and sets the whole group
 * following their paths with timers. When the rocket's track finishes, the flame is hidden. If the
 * rocket is still enabled at status 0, it then moves to status 1 and disables itself.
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
	public class pogreb_raketa : LogicEntityObject
	{
        private GameEntities.HOCollected __ownerEntity;

		public pogreb_raketa(GameEntities.HOCollected ownerEntity)
            : base(ownerEntity)
		{
            __ownerEntity = ownerEntity;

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

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				PostCreated( loaded );
			};
		}

        public new GameEntities.HOCollected Owner { get { return __ownerEntity; } }

        public void TrackFinished()
        {
            // The flame is hidden before the Enabled check, so it goes out even when the rocket is
            // already disabled.
            util.ObjectHideParticles(Owner.Name, "Flame");

            if (!Owner.Enabled)
                return;

            if (Owner.Status == 0)
            {
                Owner.Status = 1;
                // Disabling the rocket makes later clicks return early.
                Owner.Enabled = false;
            }
        }

        /// <summary>
        /// Filled in PostCreated because it includes Owner.Name, and Click iterates it, so
        /// PostCreated must run first.
        /// </summary>
        string[] _objectNames;
        public void Click()
        {
            if (!Owner.Enabled)
                return;
            if (Owner.Status == 0)
            {
                util.ObjectShowParticles(Owner.Name, "Flame");

                foreach (string name in _objectNames)
                {
                    HOCollected o = util.GetObject(name);
                    if (o != null)
                    {
                        o.MoveOnPath = MoveTypes.FollowPoints;
                        o.AddTimer();
                    }
                }
            }
        }

        public void PostCreated(bool loaded)
        {
            _objectNames = new string[]
            {
                Owner.Name, "l6d_almaz07_0", "l6d_wolf_0"
            };

            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex)
                util.GlobalHelpIndex = Owner.HelpIndex;
        }
	};
}
