/*
 * Steps the owner's Status from 0 to 5 over repeated clicks. Status 0 plays the player's greeting,
 * and Status 1 accepts only the toys.png cursor and removes that item from the inventory. Statuses
 * 2 to 4 each play the next NPC line with no item needed. Every advancing branch hides
 * "Question_Santa" and sets Enabled to false; at Status 5 or more, clicks are ignored.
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
   public class santa : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public santa( HOCollected ownerEntity )
			:base((Entity)ownerEntity)
		{
           __ownerEntity = ownerEntity;

               ownerEntity.Click += delegate (Dynamic __entity) 
               {
                   if ( Engine.EntitySystem.LogicSystemManager.Instance != null )
                        Click(); }; }

       public HOCollected Owner
       {
           get { return __ownerEntity; }
       }

       public void Click()
       {
            if(Owner.Status == 0)
            {
                util.Say("Smile", "santa1a_me");
                Owner.Status = 1;
                util.ObjectHide("Question_Santa");
                Owner.Enabled = false;
            }
            else if (Owner.Status == 1)
            {
                // A wrong cursor plays "error_santa" and leaves both Status (at 1) and Enabled
                // unchanged, so the player can try again with the toys.
                if (GameMap.Instance.IsCursor("toys.png"))
                {
                    util.ObjectHide("Question_Santa");
                    Owner.Status = 2;
                    Owner.Enabled = false;
                    util.SayNPC("santa", "santa2a");
                    GameMap.Instance.AddScreenMessage("inv_remove:toys.png");
                }
                else
                {
                    util.SayNPC("santa", "error_santa");
                }
                return;
            }
            else if (Owner.Status == 2)
            {
                // Statuses 2, 3 and 4 advance without any condition; for example, a click at
                // Status 3 plays "santa4a" and sets Status to 4.
                util.SayNPC("santa", "santa3a");
                Owner.Status = 3;
                util.ObjectHide("Question_Santa");
                Owner.Enabled = false;
            }
            else if (Owner.Status == 3)
            {
                util.SayNPC("santa", "santa4a");
                Owner.Status = 4;
                util.ObjectHide("Question_Santa");
                Owner.Enabled = false;
            }
            else if (Owner.Status == 4)
            {
                util.SayNPC("santa", "santa5a");
                Owner.Status = 5;
                util.ObjectHide("Question_Santa");
                Owner.Enabled = false;
            }
       }
   }
}
