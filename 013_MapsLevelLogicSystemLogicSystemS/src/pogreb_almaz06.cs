/*
 * Applies the same pickup flow to another item. At Status 0 a click plays pogreb_6 and enables
 * l6d_Box02_0, whose pogreb_box02 script needs Enabled to react to clicks. At Status 1 a click
 * collects the item, enables l6d_almaz07_0 and runs the shared completion check. PostCreated
 * raises util.GlobalHelpIndex to this HelpIndex when the global value is lower.
 */
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class pogreb_almaz06 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private HOCollected __ownerEntity;
		public pogreb_almaz06(HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity; // for correct Intellisense suggestions
			ownerEntity.Click +=
				delegate(Dynamic __entity)
				{
					// Handlers run only while LogicSystemManager.Instance is non-null.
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
					util.Say("pogreb_6");
					// Despite the local name, this holds l6d_Box02_0. Enabling it lets
					// pogreb_box02 handle clicks, and it goes one step after this item in hint
					// order.
					HOCollected topor = util.GetObject("l6d_Box02_0");
					if (topor != null)
					{
						topor.Enabled = true;
						topor.HelpIndex = Owner.HelpIndex + 1;
					}
				}
				else if (Owner.Status == 1)
				{
					Owner.ObjectCollected();
					util.ObjectEnable("l6d_almaz07_0");

					util.StepProgress();
					util.AddSmallNote("a11", "sapfir", util.pogrebAlmazNames);
					util.StepProgress();
					util.AvatarHelp("sapfir_pogreb");

					if (util.CollectedItemsCount(util.pogrebAlmazNames) == util.pogrebAlmazNames.Length)
					{
						util.RemoveNotes("a1");
						GameMap.Instance.AddScreenMessage("inv_add:Sapfir.png, 29, 642");
						util.Toggle("TogglePogreb", false);
						util.ObjectEnable("l6_Sunduk-verh_0");
						util.SetHelpIndex("l6_Sunduk-verh_0", util.GlobalHelpIndex = util.GlobalHelpIndex + 1);
						util.ObjectDisable("l6_Dragon02");
						util.AvatarHelp("sapfir_sunduk");
					}

					// Status 2 turns later clicks into no-ops.
					Owner.Status = 2;
				}
			}
		}

        public void PostCreated(bool loaded)
        {
            // Only in World serialization mode does the global hint counter catch up to this
            // object.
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
