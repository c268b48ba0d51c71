/*
 * Dialogue with the ninja, driven by Owner.Status from 0 to 4. Status 0 plays the intro and moves
 * to 1. Status 1 accepts the butterflies as the cursor and status 2 accepts the swords; each
 * advances one step and takes the item from the inventory, and any other cursor gets an error
 * reply. Status 3 plays a last line and moves to 4. Status 4 opens the memory puzzle on every
 * later click.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class ninja : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public ninja( GameEntities.HOCollected ownerEntity ) : base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate ( GameEntities.Dynamic  __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click();
				}
			};
		}
		
		public new GameEntities.HOCollected Owner
		{
			get{ return __ownerEntity; }
		}
		
		public void Click()
		{
			if (Owner.Status == 0)
			{
				util.Say("Fury", "ninja1a_me");
				Owner.Status = 1;
				util.ObjectHide("Question_Ninja_0");
				// The owner is disabled after statuses 0, 1 and 2, while statuses 3 and 4 leave
				// Enabled unchanged.
				Owner.Enabled = false;
			}
			else if (Owner.Status == 1)
			{
				if (GameEntities.GameMap.Instance.IsCursor("babochki.png"))
				{
					util.StepProgress();
					util.Say("ninja2a_me");
		
					util.ObjectHide("Question_Ninja_0");
		
					Owner.Status = 2;
					Owner.Enabled = false;
					
					GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:babochki.png");
					
					util.StrikeoutNote("d1");
					// Handing over the butterflies strikes out d1 and then removes the whole d
					// note group.
					util.RemoveNotes("d");
				}
				else 
				{
					util.SayNPC("ninja", "ninja_error");
				}
			}
			else if (Owner.Status == 2)
			{
				if (GameEntities.GameMap.Instance.IsCursor("swords.png"))
				{
					util.StepProgress();
					util.Say("ninja3a_me");
		
					util.ObjectHide("Question_Ninja_0");
		
					Owner.Status = 3;
					Owner.Enabled = false;
					
					GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:swords.png");
				}
				else 
				{
					util.SayNPC("ninja", "ninja_error2");
				}
			}
			else if (Owner.Status == 3)
			{
				util.ObjectHide("Question_Ninja_0");
		
				util.Say("ninja4a_me");
				
				Owner.Status = 4;
			}
			else if (Owner.Status == 4)
			{
				util.ObjectHide("Question_Ninja_0");
				
				// Status is not changed here, so each click in status 4 runs the puzzle command
				// again.
				util.Exec("MozgPuzzle MemoryPuzzle.gui");
			}
		}
	}
}
