/*
 * Drives a dialogue chain as a status machine: the status is read from the owner and written to
 * l10_Japan1_0 and l10_Japan2_0 together. Status 0 plays the opening line and moves to 1. Status 1
 * moves to 2 only when ninjas_inv.png is on the cursor, taking that item from the inventory.
 * Status 2 moves to 3, and status 3 runs the GirlPuzzle console command. Status 4 moves the chain
 * to 5 and resets the inventory, and other statuses do nothing.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.MapSystem;
using GameCommon;
using GameEntities;
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class samurai : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public samurai( HOCollected ownerEntity ) : base( ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if (LogicSystemManager.Instance != null)
					this.Click();
			};
		}
		
		public HOCollected Owner
		{
		    get { return __ownerEntity; }
		}
		
		
		
		
		public void Click()
		{
		    if (Owner.Status == 0)
		    {
		        util.Say("samurai1a_me");
		        util.ObjectHide("Question_Samurai_1");
		        util.ObjectHide("Question_Samurai_2");
		        util.ObjectDisable("l10_Japan1_0");
		        util.ObjectDisable("l10_Japan2_0");
		        util.ObjectSetStatus("l10_Japan1_0", 1);
		        util.ObjectSetStatus("l10_Japan2_0", 1);
		    }
		    else if (Owner.Status == 1)
		    {
		        // Without ninjas_inv.png on the cursor the status stays 1 and only the
		        // samurai_error line plays, so the player can try again.
		        if (GameMap.Instance.IsCursor("ninjas_inv.png"))
		        {
		            util.ObjectHide("Question_Samurai_1");
		            util.ObjectHide("Question_Samurai_2");
		            util.ObjectDisable("l10_Japan1_0");
		            util.ObjectDisable("l10_Japan2_0");
		            util.ObjectSetStatus("l10_Japan1_0", 2);
		            util.ObjectSetStatus("l10_Japan2_0", 2);
		            GameMap.Instance.AddScreenMessage("inv_remove:ninjas_inv.png");
		            util.SayNPC("samurai", "samurai2a");
		            util.StrikeoutNote("a1");
		        }
		        else
		        {
		            util.SayNPC("samurai", "samurai_error");
		        }
		    }
		    else if (Owner.Status == 2)
		    {
		        util.Say("samurai3a_me");
		        util.ObjectHide("Question_Samurai_1");
		        util.ObjectHide("Question_Samurai_2");
		        // Unlike the other steps, this one hides the markers without calling
		        // ObjectDisable, so the Enabled flags keep their current values.
		        util.ObjectSetStatus("l10_Japan1_0", 3);
		        util.ObjectSetStatus("l10_Japan2_0", 3);
		    }
		    else if (Owner.Status == 3)
		    {
		        // Status is left at 3 here; this method itself never sets 4.
		        util.Exec("GirlPuzzle");
		    }
		    else if (Owner.Status == 4)
		    {
		        util.Say("samurai5a_me");
		        util.ObjectHide("Question_Samurai_1");
		        util.ObjectHide("Question_Samurai_2");
		        util.ObjectDisable("l10_Japan1_0");
		        util.ObjectDisable("l10_Japan2_0");
		        util.ObjectSetStatus("l10_Japan1_0", 5);
		        util.ObjectSetStatus("l10_Japan2_0", 5);
		        GameMap.Instance.AddScreenMessage("inv_reset");
		    }
		}
		
	}
}
