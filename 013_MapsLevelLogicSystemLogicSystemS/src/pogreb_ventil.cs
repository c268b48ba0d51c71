/*
 * Drives a trigger item. PostCreated builds the list of three objects it moves (its owner,
 * l6d_meshok_0 and l6d_rope1_0), and a click at Status 0 sends all of them along their paths with
 * timers. When the owner's track finishes, all three are stopped and l6d_almaz03_0 is unlocked
 * with Status 1, which lets pogreb_almaz03 collect it. Click and TrackFinished index into
 * _objectNames, which only PostCreated assigns, so PostCreated must have run first.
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
    public class pogreb_ventil : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private HOCollected __ownerEntity;
        /// <summary>
        /// Holds the names of the owner and two other objects that move together; it is filled in
        /// PostCreated.
        /// </summary>
        private string[] _objectNames;

        public pogreb_ventil(HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity; // for correct Intellisense suggestions
			ownerEntity.PostCreated += 
				delegate(Engine.EntitySystem.Entity __entity, bool loaded)
				{
					if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					{
						PostCreated(loaded);
					}
				};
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
		}

		public HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

        public void PostCreated(bool loaded)
        {
            if (Engine.EntitySystem.EntitySystemWorld.Instance.SerializationMode == Engine.EntitySystem.SerializationModes.World)
            {
                if (util.GlobalHelpIndex < Owner.HelpIndex)
                {
                    util.GlobalHelpIndex = Owner.HelpIndex;
                }
            }
            else
            {
                // Outside World serialization mode the Status is reset to 0, so the click branch
                // is live again.
                Owner.Status = 0;
            }

            _objectNames = new string[] { Owner.Name, "l6d_meshok_0", "l6d_rope1_0" };
        }
        public void Click()
        {
            if (Owner.Enabled)
            {
                if (Owner.Status == 0)
                {
                    for (int i = 0; i < _objectNames.Length; i++)
                    {
                        HOCollected entity = util.GetObject(_objectNames[i]);

                        if (entity != null)
                        {
                            entity.MoveOnPath = MoveTypes.ToEnd;
                            entity.AddTimer();
                        }
                    }
                }
            }
        }

        public void TrackFinished()
        {
            if (Owner.Enabled)
            {
                if (Owner.Status == 0)
                {
                    Owner.Status = 1;
                    // The owner is disabled before the loop, so no more clicks are handled.
                    Owner.Enabled = false;

                    for (int i = 0; i < _objectNames.Length; i++)
                    {
                        HOCollected entity = util.GetObject(_objectNames[i]);

                        if (entity != null)
                        {
                            // Stops the movement and timer that Click started on each listed
                            // object.
                            entity.MoveOnPath = MoveTypes.None;
                            entity.RemoveTimer();
                        }
                    }

                    HOCollected almaz = util.GetObject("l6d_almaz03_0");
                    if (almaz != null)
                    {
                        almaz.Enabled = true;
                        // Status 1 is the state in which pogreb_almaz03 collects this item on a
                        // click.
                        almaz.Status = 1;
                        almaz.HelpIndex = Owner.HelpIndex + 1;
                    }
                }
            }
        }
    }
}
