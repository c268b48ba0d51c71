/*
 * Runs a dialogue with the vedma NPC across Owner.Status 0 to 5, advanced by Click. Most steps
 * play a line, set the next status and disable the owner. Steps 4 and 5 need radyga.png or
 * hvost.png on the cursor; otherwise they play an error line and keep the status. Step 2 enables
 * badtree_0 and sets its status to 4, so the tree's next click runs its status 4 branch. Status 6,
 * the last value set, has no branch, so later clicks do nothing.
 */
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class vedma : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		[Engine.EntitySystem.Entity.FieldSerialize]
		public int joludi = 0;
		
		public vedma( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += new GameEntities.HOCollected.ClickDelegate( delegate( GameEntities.Dynamic __entity ) 
			{
				if ( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click();
				}
			} );
		}
		
		public GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		public void Click()
		{
			if (Owner.Status == 0)
			{
				util.Say( "vedma1a_me" );
				Owner.Status = 1;
				Owner.Enabled = false;
				
				util.ObjectHide("Question_Vedma");
 
			}
			else if (Owner.Status == 1)
			{
				util.SayNPC( "vedma", "vedma2a" );
				Owner.Status = 2;
				Owner.Enabled = false;
				
				util.RemoveNotes("i");
				util.ObjectHide("Question_Vedma");
			}
			else if (Owner.Status == 2)
			{				
				util.SayNPC( "vedma", "vedma3a" );
				Owner.Status = 3;
				Owner.Enabled = false;
				
				util.ObjectEnable("badtree_0");
				util.ObjectSetStatus("badtree_0", 4);
				
				util.RemoveNotes("k");
				util.ObjectHide("Question_Vedma");
				util.ObjectShow("Question_Tree");
				util.AvatarHelp("speak_tree");
			}
			else if (Owner.Status == 3)
			{				
				// Three StepProgress calls, each paired with the removal of one jelyd item.
				util.StepProgress();
				GameMap.Instance.AddScreenMessage("inv_remove:jelyd1.png");
				util.StepProgress();
				GameMap.Instance.AddScreenMessage("inv_remove:jelyd2.png");
				util.StepProgress();
				GameMap.Instance.AddScreenMessage("inv_remove:jelyd3.png");
				
				util.ObjectHide("Question_Vedma");
				util.SayNPC( "vedma", "vedma4a" );
				
				util.StrikeoutNotes("u1");
            
				Owner.Status = 4;
				Owner.Enabled = false;
				
				util.AddSmallNote("v1", "rainbow_piace");
				util.AddSmallNote("v19", "\n");
                util.AddSmallNote("v2", "pila", new string[] {"pila_0"}); 
				
				util.AvatarHelp("find_pila");
				
			}
			else if (Owner.Status == 4)
			{				
				if (GameMap.Instance.IsCursor("radyga.png"))
				{
					util.ObjectHide("Question_Vedma");
					GameMap.Instance.AddScreenMessage("inv_remove:radyga.png");
					
					util.SayNPC( "vedma", "vedma5a" );
            
					Owner.Status = 5;
					Owner.Enabled = false;
					
					// wolf_0 moves to status 3 here, after badtree's status 3 step set it to 2.
					util.ObjectSetStatus("wolf_0", 3);
					util.StrikeoutNote("v1");
					util.RemoveNotes("v2");
					util.RemoveNotes("v3");
					util.StepProgress();
					util.AvatarHelp("speak_wolf");
					
					// The whole note groups h, j, u and v are removed after the single-note
					// changes above.
					util.RemoveNotes("h");
					util.RemoveNotes("j");
					util.RemoveNotes("u");
					util.RemoveNotes("v");
				}
				else
				{
					util.SayNPC("vedma", "vedma_raduga_error");
				}
 
			}
			else if (Owner.Status == 5)
			{				
				if (GameMap.Instance.IsCursor("hvost.png"))
				{
					util.ObjectHide("Question_Vedma");
					GameMap.Instance.AddScreenMessage("inv_remove:hvost.png");
					
					util.SayNPC( "vedma", "vedma6a" );
					Owner.Status = 6;
					Owner.Enabled = false;
					util.StepProgress();
				}
				else
				{
					util.SayNPC( "vedma", "vedma_hvost_error" );
 
				}
			}
		}
	}
}
