/*
 * Runs a timed sequence on its owner. A click at Status 0 sends the owner along its path with the
 * Shoot particles and a sound, and finishing the track sets Status 1 and disables it. Tick then
 * walks Status through 1, 2, 3 and 4 using two countdown fields. At Status 3 it sends
 * l6d_Knight-leg1_0 and l6d_Knight-leg2_0 along their paths, and pogreb_knight_leg2 continues the
 * chain from there.
 */
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class pogreb_box02 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private HOCollected __ownerEntity;

        /// <summary>
        /// These are countdowns in TickDelta units: 0.8 from Status 1 until the particles hide,
        /// then 1.4 more before Status 3. Nothing in this class resets them.
        /// </summary>
        float _shootTime = 0.8f;
        float _shootTimeAfter = 1.4f;

		public pogreb_box02(HOCollected ownerEntity) : base(ownerEntity)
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
			ownerEntity.PostCreated +=
				delegate(Engine.EntitySystem.Entity __entity, bool loaded)
				{
					if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					{
						PostCreated(loaded);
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
			ownerEntity.Tick +=
				delegate(Engine.EntitySystem.Entity __entity)
				{
					if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					{
						Tick();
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
                    Owner.AddTimer();

					Owner.MoveOnPath = MoveTypes.ToEnd;

					util.ObjectShowParticles(Owner.Name, "Shoot");
                    Owner.PlaySound("HO/Sounds/main_exploding.ogg");
                }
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
        }

		public void TrackFinished()
		{
			if (Owner.Enabled)
			{
                // Status 1 starts the Tick countdown, and disabling the owner stops further clicks
                // from being handled.
                Owner.Status = 1;
				Owner.Enabled = false;
			}
		}
		public void Tick()
        {
            if(Owner.Status == 1)
            {
                // For example, with a TickDelta of 0.1 this reaches zero after about 8 ticks.
                _shootTime -= Engine.EntitySystem.Entity.TickDelta;

                if (_shootTime <= 0)
                {
                    util.ObjectHideParticles(Owner.Name, "Shoot");
                    Owner.Status = 2;
                }
            }
            else if (Owner.Status == 2)
            {
                _shootTimeAfter -= Engine.EntitySystem.Entity.TickDelta;
                if(_shootTimeAfter <= 0)
                {
                    Owner.Status = 3;
                }
            }
            else if (Owner.Status == 3)
            {
                // Both names are looked up here, and any name that returns null is skipped.
                string[] objects = new string[] { "l6d_Knight-leg1_0", "l6d_Knight-leg2_0" };
                HOCollected entity;

                foreach (string obj in objects)
                {
                    entity = util.GetObject(obj);

                    if(entity != null)
                    {
                        entity.MoveOnPath = MoveTypes.ToEnd;
                        entity.AddTimer();
                    }
                }

                // Status 4 matches no branch, so Tick stops acting.
                Owner.Status = 4;
            }
        }
    }
}
