/*
 * Turns its owner into a trigger. A click at Status 0 while enabled sends the owner along its path
 * with a timer. When that track finishes, the owner retires itself (Status 1, disabled, timer
 * removed) and sends l6d_almaz04_0 down its own path, which is what lets pogreb_almaz04 promote
 * that item to Status 1 when its track ends. PostCreated keeps util.GlobalHelpIndex at least this
 * HelpIndex.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MapSystem;
using Engine.UISystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class pogreb_kuvalda : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private HOCollected __ownerEntity;
		public pogreb_kuvalda(HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity; // for correct Intellisense suggestions
			ownerEntity.Click +=
				delegate(Dynamic __entity)
				{
					if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					{
						Click();
					}
				};
			ownerEntity.TrackFinished +=
				delegate(Dynamic __entity)
				{
					if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					{
						TrackFinished();
					}
				};
			ownerEntity.PostCreated +=
				delegate(Engine.EntitySystem.Entity __entity, bool loaded)
				{
					if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					{
						PostCreated(loaded);
					}
				};
		}

		public HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}
        public void Click()
        {
            if (Owner.Enabled)
            {
                if (Owner.Status == 0)
                {
                    Owner.MoveOnPath = MoveTypes.ToEnd;
                    Owner.AddTimer();
                }
            }
        }
        public void TrackFinished()
        {
            // Both guards must pass, and the Status change and disable below turn later finishes
            // into no-ops.
            if (Owner.Enabled)
            {
                if (Owner.Status == 0)
                {
                    Owner.Status = 1;
                    Owner.Enabled = false;
                    // Pairs with the AddTimer call in Click.
                    Owner.RemoveTimer();

                    HOCollected almaz = util.GetObject("l6d_almaz04_0");
                    if (almaz != null)
                    {
                        almaz.MoveOnPath = MoveTypes.ToEnd;
                        almaz.AddTimer();
                        // l6d_almaz04_0 becomes the next hint step: for example, 3 here gives it
                        // 4.
                        almaz.HelpIndex = Owner.HelpIndex + 1;
                    }
                }
            }
        }
        public void PostCreated(bool loaded)
        {
            if (Engine.EntitySystem.EntitySystemWorld.Instance.SerializationMode == Engine.EntitySystem.SerializationModes.World)
            {
                // This only raises the global counter and never lowers it.
                if(util.GlobalHelpIndex < Owner.HelpIndex)
                {
                    util.GlobalHelpIndex = Owner.HelpIndex;
                }
            }
        }
    }
}
