/*
 * Reacts when its owner finishes a path track, which is the movement pogreb_box02 starts. The
 * first finish at Status 0 moves the owner to Status 1 and makes l6d_almaz01_0 enabled with Status
 * 1, the state in which a pickup click collects it. PostCreated keeps util.GlobalHelpIndex at
 * least this object's HelpIndex.
 */
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class pogreb_knight_leg2 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private HOCollected __ownerEntity;
		public pogreb_knight_leg2(HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity; // for correct Intellisense suggestions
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

        public void TrackFinished()
        {
            // There is no Enabled check here; the Status guard alone keeps a repeat finish from
            // redoing this work.
            if (Owner.Status == 0)
            {
                Owner.Status = 1;

                HOCollected almaz01 = util.GetObject("l6d_almaz01_0");

                if (almaz01 != null)
                {
                    almaz01.Enabled = true;
                    almaz01.Status = 1;

                    HOCollected box02 = util.GetObject("l6d_Box02_0");
                    if (box02 != null)
                    {
                        // The HelpIndex follows l6d_Box02_0, not this object. If l6d_Box02_0 is
                        // missing, l6d_almaz01_0 keeps its old index.
                        almaz01.HelpIndex = box02.HelpIndex + 1;
                    }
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

    }
}
