/*
 * Logic for the cellar box, which moves to reveal a sapphire. A click at status 0 sets the box and
 * l6d_Book_0 following their paths with timers running. When the box's track finishes at status 0,
 * the box sets status 1, disables itself and removes its timer. It then enables l6d_almaz02_0 with
 * status 1 and the next help index. Both handlers return early while the box is disabled, so the
 * reveal happens once.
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
	public class pogreb_box01 : LogicEntityObject
	{
		public pogreb_box01(GameEntities.HOCollected ownerEntity)
            : base(ownerEntity)
		{
            __ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				Click( );
			};

			ownerEntity.TrackFinished += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				TrackFinished( );
			};

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				PostCreated( loaded );
			};
		}

        private GameEntities.HOCollected __ownerEntity;
        public new GameEntities.HOCollected Owner { get { return __ownerEntity; } }

        public void Click()
        {
            if( !Owner.Enabled )
                return;

            if (Owner.Status == 0)
            {
                Owner.MoveOnPath = MoveTypes.FollowPoints;
                Owner.AddTimer();
                HOCollected book = util.GetObject("l6d_Book_0");
                if (book != null)
                {
                    book.MoveOnPath = MoveTypes.FollowPoints;
                    book.AddTimer();
                }
            }
        }

        public void TrackFinished()
        {
            if (!Owner.Enabled)
                return;

            if (Owner.Status == 0)
            {
                Owner.Status = 1;
                // Disabling the box stops later clicks from restarting its movement.
                Owner.Enabled = false;
                Owner.RemoveTimer();
                HOCollected almaz = util.GetObject("l6d_almaz02_0");
                if (almaz != null)
                {
                    almaz.Enabled = true;
                    // Status 1 on the sapphire is the value pogreb_almaz02.Click checks before it
                    // collects.
                    almaz.Status = 1;
                    almaz.HelpIndex = Owner.HelpIndex + 1;
                }
            }
        }

        public void PostCreated(bool loaded)
        {
            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex)
                util.GlobalHelpIndex = Owner.HelpIndex;
        }
	};
}
