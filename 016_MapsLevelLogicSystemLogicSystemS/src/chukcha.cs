/*
 * Runs a Status-driven exchange with the owning NPC. Status 0 starts the talk. Statuses 1 to 4
 * each wait for a set item on the cursor (lopata1.png, kaster.png, chai.png, liji.png); when it is
 * there, the item is removed, Status advances and that step's notes are cleaned up. Status 5 ends
 * with a final line on any click. A wrong cursor leaves Status unchanged and plays the matching
 * error line. A successful step also disables the owner and hides Question_Chukcha; other scripts
 * here call util.ObjectEnable("Chykcha") once the next item is produced.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.Renderer;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class chukcha : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public chukcha( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
				{
					Click();
				}
			};
		}

		[FieldSerialize]
		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			// Each branch returns, so one click advances at most one step. Status 6 matches no
			// branch, and clicks then do nothing.
			if (Owner.Status == 0)
			{
				util.Say("Suspicion", "chukcha1a_me");

				Owner.Status = 1;

				//object hide
				util.ObjectHide("Question_Chukcha");
				Owner.Enabled = false;
				return;
			}
			if (Owner.Status == 1)
			{
				// Taking lopata1.png also starts l8_Sugrob_0 along its path with accelerated
				// motion. The sugrob script plays chukcha2a when that track finishes.
				if (GameMap.Instance.IsCursor("lopata1.png"))
				{
					Owner.Status = 2;
					Owner.Enabled = false;
					
					util.ObjectHide("Question_Chukcha");
					GameMap.Instance.AddScreenMessage("inv_remove:lopata1.png");
					util.ObjectSetMoveOnPath("l8_Sugrob_0", MoveTypes.Accelerated);
					
					util.StrikeoutNote("b1");
					util.RemoveNote("b3");
					util.RemoveNote("b4");
					util.RemoveNote("b5");
					util.RemoveNote("b6");

				}
				else
				{
					util.SayNPC("chukcha", "error_chukcha1");
				}
				return;
			}
			if (Owner.Status == 2)
			{
				if (GameMap.Instance.IsCursor("kaster.png"))
				{
					Owner.Status = 3;
					Owner.Enabled = false;
					GameMap.Instance.AddScreenMessage("inv_remove:kaster.png");
					
					// kaster.png comes from koster_ingridients, which also owns the c1 to c3 notes
					// removed below. l8_fire_0 is shown here, while chashka and flowers enable it
					// in easy mode.
					util.ObjectShow("l8_fire_0");
					util.SayNPC("chukcha", "chukcha3a");
					util.ObjectHide("Question_Chukcha");

					util.StrikeoutNote("c02");
					util.RemoveNote("c1");
					util.RemoveNote("c2");
					util.RemoveNote("c3");
				}
				else
				{
					util.SayNPC("chukcha", "error_chukcha2");
				}
				return;
			}
			if (Owner.Status == 3)
			{
				if (GameMap.Instance.IsCursor("chai.png"))
				{
					Owner.Status = 4;
					Owner.Enabled = false;
					GameMap.Instance.AddScreenMessage("inv_remove:chai.png");
					
					//object hide
					util.ObjectHide("Question_Chukcha");

					util.StrikeoutNote("d02");
					util.RemoveNote("d1");
					util.RemoveNote("d2");
					util.RemoveNote("d3");

					util.SayNPC("chukcha", "chukcha4a");
				}
				else 
				{
					util.SayNPC("chukcha", "error_chukcha3");
				}
				return;
			}
			if (Owner.Status == 4)
			{
				if (GameMap.Instance.IsCursor("liji.png"))
				{
					Owner.Status = 5;
					Owner.Enabled = false;
					GameMap.Instance.AddScreenMessage("inv_remove:liji.png");
					
					//object hide
					util.ObjectHide("Question_Chukcha");

					util.StrikeoutNote("e02");
					util.RemoveNote("e1");
					util.RemoveNote("e2");
					util.RemoveNote("e3");
					util.RemoveNote("e4");

					util.SayNPC("chukcha", "chukcha5a");
				}
				else 
				{
					util.SayNPC("chukcha", "error_chukcha4");
				}
				return;
			}
			// Status 5 needs no item: any click moves to 6.
			if (Owner.Status == 5)
			{
				Owner.Status = 6;
				Owner.Enabled = false;

				util.SayNPC("chukcha", "chukcha6a");
				util.ObjectHide("Question_Chukcha");
			}
		}

	}
}
