/*
 * Handles clicks on each dynamite item listed in Shahta02. Every click collects the item,
 * refreshes the a12 note and steps progress. When enough items are collected, it adds Dinamit.png
 * to the inventory, the item Shahta02 needs for its status 1 step. Easy mode needs only half the
 * items, rounded up, and then collects and disables the rest.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.EntitySystem.LogicSystem;
using Engine.PhysicsSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class dinamit : LogicEntityObject
    {
        private HOCollected __ownerEntity;

        public dinamit( HOCollected ownerEntity )
            : base( ownerEntity )
        {
            __ownerEntity = ownerEntity;
            ownerEntity.Click += delegate( Dynamic __entity )
            {
                if( LogicSystemManager.Instance != null )
                    Click();
            };

            ownerEntity.PostCreated += delegate ( Entity __entity, bool loaded )
            {
                if( LogicSystemManager.Instance != null )
                    PostCreated( loaded );
            };
        }

        new public HOCollected Owner
        {
            get { return __ownerEntity; }
        }

        #region Event handlers

        public void Click()
        {
            // Must list the same nine names that Shahta02 enables, because the collected count is
            // checked against this array.
            string[] dinamit = new string[] { "l6_Dinamit01_0", "l6_Dinamit02_0", "l6_Dinamit03_0", "l6_Dinamit04_0", 
                    "l6_Dinamit05_0", "l6_Dinamit06_0", "l6_Dinamit07_0", "l6_Dinamit08_0", "l6_Dinamit09_0" };

            // The easy-mode branch runs without checking Owner.Enabled. It always returns, so the
            // normal branch below never runs in easy mode.
            if (GameMap.Instance.EasyMode)
            {
                Owner.ObjectCollected();
                util.AddSmallNoteEasyMode("a12", "dinamit", dinamit);
                // Math.Ceiling(9 / 2.0f) is 5, the same figure as (9+1)/2 used for counters in
                // Shahta03.
                int collectedCount = (int)Math.Ceiling(dinamit.Length / 2.0f);
                util.StepProgress();

                // The test uses ==, so the completion step runs on the click that brings the count
                // to exactly 5. After that, the remaining items are collected and disabled at
                // once.
                if( util.CollectedItemsCount( dinamit ) == collectedCount )
                {
                    util.CollectRestObjects( dinamit, true );
                    util.ObjectsDisable( dinamit );
                    util.RemoveNotes("a1");
                    GameMap.Instance.AddScreenMessage("inv_add:Dinamit.png, 30, 630");
                    util.AvatarHelp("explose_stones");
                }
                return;
            }

            if( Owner.Enabled )
            {
                Owner.ObjectCollected();
                util.AddSmallNote("a12", "dinamit", dinamit);

                util.StepProgress();
                // In normal mode the completion step runs when all 9 are collected.
                if( util.CollectedItemsCount( dinamit ) == dinamit.Length )
                {
                    util.RemoveNotes("a1");
                    GameMap.Instance.AddScreenMessage("inv_add:Dinamit.png, 30, 630");
                    util.AvatarHelp("explose_stones");
                }
            }
        }

        public void PostCreated(bool loaded)
        {
            // AddTimer runs on every PostCreated, whatever the serialization mode.
            Owner.AddTimer();
            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World)
            {
                if (util.GlobalHelpIndex < Owner.HelpIndex)
                    util.GlobalHelpIndex = Owner.HelpIndex;
            }
        }

        #endregion
    }
}
