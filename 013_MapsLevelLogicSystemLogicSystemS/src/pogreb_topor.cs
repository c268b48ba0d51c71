/*
 * Handles its owner item. A click at Status 0 while enabled sends the owner along its path with a
 * timer, and finishing that track retires the owner and moves the chain on. The finish sets
 * l6d_almaz05_0 to Status 1 so that pogreb_almaz05 collects it on the next click. It then runs the
 * collect steps on three objects: the owner, l6d_rope09_0 and l6d_Box06_0.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MapSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class pogreb_topor : Engine.EntitySystem.LogicSystem.LogicEntityObject
    {
        private HOCollected __ownerEntity;
        public pogreb_topor(HOCollected ownerEntity) : base(ownerEntity)
        {
            __ownerEntity = ownerEntity; // for correct Intellisense suggestions
            ownerEntity.Click +=
                delegate (Dynamic __entity)
                {
                    if (Engine.EntitySystem.LogicSystemManager.Instance != null)
                    {
                        Click();
                    }
                };
            ownerEntity.TrackFinished +=
                delegate (Dynamic __entity)
                {
                    if (Engine.EntitySystem.LogicSystemManager.Instance != null)
                    {
                        TrackFinished();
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
                // Status stays 0 here; the track's finish, not the click, advances it.
                if (Owner.Status == 0)
                {
                    Owner.MoveOnPath = MoveTypes.ToEnd;
                    Owner.AddTimer();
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
                    Owner.Enabled = false;
                    // Undoes the timer added by Click before the loop below handles the owner
                    // again.
                    Owner.RemoveTimer();

                    HOCollected almaz05 = util.GetObject("l6d_almaz05_0");
                    if (almaz05 != null)
                    {
                        // Only Status is set here; the Enabled flag of l6d_almaz05_0 is left as it
                        // is.
                        almaz05.Status = 1;
                    }


                    // The owner's own name is in the list, so it goes through the same collect
                    // steps as the other two objects.
                    string[] ropes_boxes = new string[] { Owner.Name, "l6d_rope09_0", "l6d_Box06_0" };

                    foreach(string obj_name in ropes_boxes)
                    {
                        HOCollected entity = util.GetObject(obj_name);

                        if (entity != null)
                        {
                            entity.AddTimer();
                            entity.ObjectCollected();
                            // Owner.HelpIndex is read anew on each pass. If the first name
                            // resolves to the owner itself, its index rises first: starting at 4,
                            // the owner gets 5 and the other two get 6.
                            entity.HelpIndex = Owner.HelpIndex+ 1;
                        }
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
