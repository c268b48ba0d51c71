/*
 * Handles clicks on a collected object in a two-item sequence. A click while the owner is enabled
 * and the cursor is kosti.png marks it collected, adds note a22 and steps progress. Any other
 * click plays the put_bones line. After either branch, if the check on Miska and Key passes, note
 * a23 is added, Bone and the owner are shown, the owner is disabled, ObjectShow is called on Key,
 * and kosti.png is removed from the inventory.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class miska : LogicEntityObject
    {
        HOCollected __ownerEntity;

        public miska( HOCollected ownerEntity )
            : base( ownerEntity )
        {
            __ownerEntity = ownerEntity;
            ownerEntity.Click += delegate( Dynamic __entity )
            {
                if( LogicSystemManager.Instance != null )
                    Click();
            };
        }

        public HOCollected Owner
        {
            get { return __ownerEntity; }
        }

        public void Click()
        {
            string[] mustBe = new[] { "Miska" };
            string[] alsoHave = new[] { "Key" };
            if( Owner.Enabled && GameMap.Instance.IsCursor( "kosti.png" ) )
            {
                Owner.Collected = true;
                util.AddSmallNote( "a22", "Miska", mustBe );

                util.AvatarHelp("take_key");
                util.StepProgress();
            }

            else
            {
                util.Say("put_bones");
            }

            // This check runs after every click, not only after a successful one.
            if( util.IsAllItemsCollected( mustBe, alsoHave ) )
            {
                util.AddSmallNote( "a23", "Key", alsoHave );
                HOCollected bone = Entities.Instance.GetByName( "Bone" ) as HOCollected;
                if( bone != null )
                    bone.Visible = true;
                    
                Owner.Visible = true;
                // With the owner disabled, any later click goes to the put_bones branch.
                Owner.Enabled = false;

                HOCollected key = Entities.Instance.GetByName( "Key" ) as HOCollected;
                if( key != null )
                    key.ObjectShow();
                GameMap.Instance.AddScreenMessage( "inv_remove:kosti.png" );
            }

        }
    }
}
