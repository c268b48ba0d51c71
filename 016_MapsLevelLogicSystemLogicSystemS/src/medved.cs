/*
 * Drives a sequence of dialogue and deliveries through the owner's Status. The first click plays a
 * greeting and hides "Question_Medved". Each of Status 1 to 4 then waits for its own cursor image
 * (karandashi.png, veshi.png, l8books.png, teleskop.png); the right one is consumed through an
 * inv_remove message, plays the matching line and raises Status by one. A wrong cursor plays that
 * step's error line and leaves Status unchanged. PostCreated reapplies the material change on a
 * World-mode creation.
 */
#region Using directives

using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.Renderer;
using GameEntities;

#endregion

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class medved : LogicEntityObject
    {
        private HOCollected __ownerEntity;

        public medved(HOCollected ownerEntity)
            :base((Entity)ownerEntity)
        {
            __ownerEntity = ownerEntity;

            ownerEntity.Click += delegate(Dynamic __entity) { if (Engine.EntitySystem.LogicSystemManager.Instance != null) Click(); };

            // PostCreated is wired under the same logic-system guard as Click, with the loaded
            // flag passed through.
            ownerEntity.PostCreated += delegate(Entity __entity, bool loaded) { if (Engine.EntitySystem.LogicSystemManager.Instance != null) PostCreated(loaded); };
        }

        public HOCollected Owner
        {
            get { return __ownerEntity; }
        }

        /// <summary>
        /// A Status of 5 or more matches no branch, so once the last item is delivered, clicks do
        /// nothing.
        /// </summary>
        public void Click()
        {
            if (Owner.Status == 0)
            {
                util.Say("Smile", "medved1a_me");
                Owner.Status = 1;
                util.ObjectHide("Question_Medved");
                // The greeting and each accepted delivery set Enabled to false; a rejected cursor
                // leaves Enabled as it was.
                Owner.Enabled = false;
            }
            else if (Owner.Status == 1)
            {
                if (GameMap.Instance.IsCursor("karandashi.png"))
                {
                    Owner.Status = 2;
                    Owner.Enabled = false;
                    GameMap.Instance.AddScreenMessage("inv_remove:karandashi.png");
                    util.SayNPC("medved", "medved2a");
                    // This step is the one that sets Status to 2, which is why PostCreated
                    // reapplies this material for any Status of 2 or more.
                    util.ObjectMeshChangeMaterial("Medved", "Medved", "bearColor");
                }
                else
                {
                    util.SayNPC("medved", "error_medved");
                }
            }
            else if (Owner.Status == 2)
            {
                if (GameMap.Instance.IsCursor("veshi.png"))
                {
                    Owner.Status = 3;
                    Owner.Enabled = false;
                    GameMap.Instance.AddScreenMessage("inv_remove:veshi.png");
                    util.SayNPC("medved", "medved3a");
                    util.ObjectShow("l8m_For_medved_0");
                }
                else
                    util.SayNPC("medved", "error_medved2");
            }
            else if (Owner.Status == 3)
            {
                if (GameMap.Instance.IsCursor("l8books.png"))
                {
                    Owner.Status = 4;
                    Owner.Enabled = false;
                    GameMap.Instance.AddScreenMessage("inv_remove:l8books.png");
                    util.SayNPC("medved", "medved4a");
                    util.ObjectShow("l8m_books_0");
                }
                else
                    util.SayNPC("medved", "error_medved3");
            }
            else if (Owner.Status == 4)
            {
                if (GameMap.Instance.IsCursor("teleskop.png"))
                {
                    Owner.Status = 5;
                    Owner.Enabled = false;
                    GameMap.Instance.AddScreenMessage("inv_remove:teleskop.png");
                    util.SayNPC("medved", "medved5a");
                    util.ObjectShow("l8m_for_medved2_0");
                }
                else
                    util.SayNPC("medved", "error_medved4");
            }
        }

        public void PostCreated(bool loaded)
        {
            // The restore runs only when EntitySystemWorld reports SerializationModes.World; for
            // example, Status 3 reapplies bearColor, while Status 1 leaves the mesh unchanged.
            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World)
                if (Owner.Status >= 2)
                    util.ObjectMeshChangeMaterial("Medved", "Medved", "bearColor");
        }
    }
}
