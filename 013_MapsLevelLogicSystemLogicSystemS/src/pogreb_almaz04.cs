/*
 * Follows the same two-stage pickup flow as pogreb_almaz03 with different targets. At Status 0 a
 * click plays pogreb_4 and enables l6d_kuvalda_0; at Status 1 it collects the item, enables
 * l6d_almaz05_0 and runs the shared completion check. Here Status reaches 1 through the object's
 * own TrackFinished: pogreb_kuvalda sends l6d_almaz04_0 along its path, and finishing that track
 * promotes it. PostCreated raises util.GlobalHelpIndex to this object's HelpIndex when the global
 * value is lower.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MapSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class pogreb_almaz04 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private HOCollected __ownerEntity;
		public pogreb_almaz04(HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity; // for correct Intellisense suggestions
			ownerEntity.Click +=
				delegate(Dynamic __entity)
				{
					// Every handler is skipped while LogicSystemManager.Instance is null.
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
					util.Say("pogreb_4");
					HOCollected kuvalda = util.GetObject("l6d_kuvalda_0");
					if (kuvalda != null)
					{
						kuvalda.Enabled = true;
						kuvalda.HelpIndex = Owner.HelpIndex + 1;
					}
				}
				else if (Owner.Status == 1)
				{
					Owner.ObjectCollected();
					util.ObjectEnable("l6d_almaz05_0");

					util.StepProgress();
					util.AddSmallNote("a11", "sapfir", util.pogrebAlmazNames);
					util.StepProgress();

					util.AvatarHelp("sapfir_pogreb");

					// The test is exact equality, so the closing block runs on the pickup that
					// brings the collected count up to the array length, and not before.
					if (util.CollectedItemsCount(util.pogrebAlmazNames) == util.pogrebAlmazNames.Length)
					{
						util.RemoveNotes("a1");
						GameMap.Instance.AddScreenMessage("inv_add:Sapfir.png, 29, 642");
						util.Toggle("TogglePogreb", false);
						util.ObjectEnable("l6_Sunduk-verh_0");
						// The inner assignment bumps the shared counter first and passes the new
						// value: for example, 9 becomes 10 and l6_Sunduk-verh_0 gets HelpIndex 10.
						util.SetHelpIndex("l6_Sunduk-verh_0", util.GlobalHelpIndex = util.GlobalHelpIndex + 1);
						util.ObjectDisable("l6_Dragon02");
						util.AvatarHelp("sapfir_sunduk");
					}
					Owner.Status = 2;
				}
			}
		}

        public void TrackFinished()
        {
            // Only promotes Status 0 to 1; a track that ends at Status 2 changes nothing.
            if (Owner.Status == 0)
            {
                Owner.Status = 1;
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
