/*
 * Applies the same pickup flow to another item. At Status 0 a click plays pogreb_5 and enables
 * l6d_Topor_0; at Status 1 it collects the item, enables l6d_almaz01_0 and runs the shared
 * completion check. This class never sets Status to 1 itself: pogreb_topor does that when its
 * track finishes, though the click branch still needs Owner.Enabled to be true. PostCreated lifts
 * util.GlobalHelpIndex to this object's HelpIndex in World serialization mode.
 */
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class pogreb_almaz05 : Engine.EntitySystem.LogicSystem.LogicEntityObject
    {
        private HOCollected __ownerEntity;
        public pogreb_almaz05(HOCollected ownerEntity) : base(ownerEntity)
        {
            __ownerEntity = ownerEntity; // for correct Intellisense suggestions
            ownerEntity.Click +=
                delegate (Dynamic __entity)
                {
                    // Dropped when there is no LogicSystemManager instance, like the PostCreated
                    // handler below.
                    if (Engine.EntitySystem.LogicSystemManager.Instance != null)
                    {
                        Click();
                    }
                };
            ownerEntity.PostCreated +=
                delegate (Engine.EntitySystem.Entity __entity, bool loaded)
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
                    util.Say("pogreb_5");
                    HOCollected topor = util.GetObject("l6d_Topor_0");
                    if (topor != null)
                    {
                        topor.Enabled = true;
                        // Next hint step: l6d_Topor_0 gets this object's HelpIndex plus one.
                        topor.HelpIndex = Owner.HelpIndex + 1;
                    }
                }
                else if (Owner.Status == 1)
                {
                    Owner.ObjectCollected();
                    // Enabling l6d_almaz01_0 alone does not give it Status 1; pogreb_knight_leg2
                    // sets that.
                    util.ObjectEnable("l6d_almaz01_0");

                    util.StepProgress();
                    util.AddSmallNote("a11", "sapfir", util.pogrebAlmazNames);
                    util.StepProgress();
                    util.AvatarHelp("sapfir_pogreb");

                    // This completion test is shared with the other pogreb_almaz scripts: the
                    // collected count must equal the number of names in the array.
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

                    // Status 2 ends the click logic for this item, since neither branch matches
                    // it.
                    Owner.Status = 2;
                }
            }
        }

        public void PostCreated(bool loaded)
        {
            // Outside World serialization mode nothing is adjusted.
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
