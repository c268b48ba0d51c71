/*
 * Drives a clickable HOCollected entity through a numbered dialogue and quest sequence stored in
 * Owner.Status. The constructor hooks the owner's Click and DoAction events. Click reads Status,
 * runs the step for that value and, in most branches, moves Status on and sets Owner.Enabled to
 * false, so the next step waits until something enables the owner again. DoAction is one way that
 * happens: once all four Fakel objects report status 1, it moves them to 2 and re-enables the
 * owner. Other scripts here, such as vedma, penek and waterfall, also enable badtree_0, and vedma
 * also sets its status.
 */
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class badtree : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		/// <summary>
		/// Typed reference to the owner, so Click and DoAction can use Status and Enabled without
		/// casting.
		/// </summary>
		private GameEntities.HOCollected __ownerEntity;
		
		public badtree( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			// Both handlers ignore the entity argument and call this object's methods. They do
			// nothing while no LogicSystemManager instance exists.
			ownerEntity.Click += new GameEntities.HOCollected.ClickDelegate( delegate( GameEntities.Dynamic __entity ) 
			{
				if ( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click();
				}
			} );
			ownerEntity.DoAction += new GameEntities.HOCollected.DoActionDelegate( delegate( GameEntities.Dynamic __entity ) 
			{
				if ( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					DoAction();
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
			// Status works as a step counter in the order 0, 1, 2, 33, 3, 4, 5, 6, 7, 8, 9, 10.
			// For example, a click at Status 2 sets 33, the next click sets 3, and the one after
			// that runs the status 3 branch.
			if (Owner.Status == 0)
			{
				util.Say( "oak1a_me" );
				Owner.Status = 1;
				Owner.Enabled = false;
			}
			else if (Owner.Status == 1)
			{
				// The step only succeeds with vedro-polnoe.png on the cursor. Otherwise Status
				// stays 1 and the owner stays enabled, so the player can retry.
				if (GameMap.Instance.IsCursor("vedro-polnoe.png"))
				{
					util.ObjectHide( "Question_Tree" );
					util.SayNPC( "tree", "oak2a" );
					Owner.Status = 2;
					Owner.Enabled = false;
					
					GameMap.Instance.AddScreenMessage("inv_remove:vedro-polnoe.png");
					util.RemoveNotes("c4");
					util.StrikeoutNote("b1");
					util.StepProgress();
				}
				else
				{
					util.SayNPC( "tree", "tree_vedro_error" );
				}
	
			}
			else if (Owner.Status == 2)
			{
				util.ObjectHide( "Question_Tree" );
				util.Say( "oak3a_me" );
				Owner.Status = 33;
				
				util.RemoveNotes("e4");
				util.StrikeoutNote("d1");
				
				Owner.Enabled = false;
			}
			else if (Owner.Status == 33)
			{
				Owner.Status = 3;
				util.SayNPC( "tree", "oak4a" );
				util.AddSmallNote( "j1", "restore_mozg" );
				util.AddSmallNote( "j19", "\n" );
				util.ObjectEnable( "mozg2_0" );
				util.ObjectHide( "Question_Tree" );
				Owner.Enabled = false;
				util.AvatarHelp("fix_mozg"); 
			}
			else if (Owner.Status == 3)
			{			
				util.SayNPC( "tree", "oak5a" );
				util.ObjectHide( "Question_Tree" );
				// wolf_0 is given status 2 before it is enabled, so it is already at that step
				// when it becomes clickable.
				util.ObjectSetStatus("wolf_0", 2);
				util.ObjectEnable( "wolf_0" );
				util.ObjectShow( "Question_Wolf" );

				Owner.Status = 4;
				Owner.Enabled = false;
				util.AvatarHelp("say_password");
			}
			else if (Owner.Status == 4)
			{			
				util.ObjectHide( "Question_Tree" );
				util.Say( "oak6a_me" );
				Owner.Status = 5;
				Owner.Enabled = false;
			}
			else if (Owner.Status == 5)
			{			
				if (GameMap.Instance.IsCursor("chernozem.png"))
				{
					util.ObjectHide( "Question_Tree" );
					util.StepProgress();
					Owner.Status = 6;
					Owner.Enabled = false;
					
					GameMap.Instance.AddScreenMessage("inv_remove:chernozem.png");
					util.ObjectEnable("Leika_0");
					util.AddSmallNote("m43", "Leika", new string[] {"Leika_0"});
					util.AvatarHelp("find_leika");	
				}
				else
				{
					util.SayNPC( "tree", "tree_chernozem_error" );
				}
			}
			else if (Owner.Status == 6)
			{				
				// On success this branch leaves Owner.Enabled unchanged, so the status 7 click can
				// follow straight after.
				if (GameMap.Instance.IsCursor("leika2.png"))
				{
					util.ObjectHide( "Question_Tree" );
					util.StepProgress();
					Owner.Status = 7;
					
					GameMap.Instance.AddScreenMessage("inv_remove:leika2.png");
					util.ObjectShowParticles( "badtree_0", "Magic");
					// The as-cast yields null when no entity named Vetki exists or it is not an
					// HOCollected, and the reveal below is then skipped.
					GameEntities.HOCollected vetki = Engine.EntitySystem.Entities.Instance.GetByName( "Vetki" ) as GameEntities.HOCollected;
					util.RemoveNotes("m");
					util.StrikeoutNote("l_ch");
					if ( vetki != null )
					{
						vetki.Visible = true;
						((Maps_Level__LogicSystem_LogicSystemScripts.vetki)vetki.LogicObject).Show();
					}
					
					util.AvatarHelp("speak_tree");	
				}
				else
				{
					util.SayNPC( "tree", "tree_vedro_error" );
				}
			}
			else if (Owner.Status == 7)
			{				
				util.Say( "oak7a_me" );
				Owner.Status = 8;
				util.ObjectHide( "Question_Tree" );
				Owner.Enabled = false;
			}
			else if (Owner.Status == 8)
			{	
				util.Say( "oak8a_me" );
				Owner.Status = 9;
				util.ObjectHide( "Question_Tree" );
				Owner.Enabled = false;
			}
			else if (Owner.Status == 9)
			{	
				
				util.ObjectHide( "Question_Tree" );
				Owner.Status = 10;
				Owner.Enabled = false;
			}
			
		}
		

		public void DoAction()
		{
			// Acts only while the owner is disabled. Success sets Enabled to true, so later calls
			// do nothing until a Click step disables the owner again.
			if (!Owner.Enabled)
			{
				// After success the torches are moved from status 1 to 2, so this condition stays
				// false unless they are set back to 1.
				if ((util.ObjectGetStatus("Fakel01_0") == 1) && 
					(util.ObjectGetStatus("Fakel02_0") == 1) && 
					(util.ObjectGetStatus("Fakel03_0") == 1) && 
					(util.ObjectGetStatus("Fakel04_0") == 1))
				{
					util.Exec("Skip hide");
                   
					GameMap.Instance.AddScreenMessage("CloseOblakoWindow");
					util.ObjectDisable("Oblako_0");
					util.ObjectDisable("totem_0");
					util.ObjectSetStatus("Fakel01_0", 2);
					util.ObjectSetStatus("Fakel02_0", 2);
					util.ObjectSetStatus("Fakel03_0", 2);
					util.ObjectSetStatus("Fakel04_0", 2);
					Owner.Enabled = true;
					
					// Each of the four note groups is struck out and then removed.
					util.StrikeoutNotes("n");
					util.StrikeoutNotes("p");
					util.StrikeoutNotes("q");
					util.StrikeoutNotes("r");
					
					util.RemoveNotes("n");
					util.RemoveNotes("p");
					util.RemoveNotes("q");
					util.RemoveNotes("r");
					
					util.StepProgress();
					util.ObjectShow( "Question_Tree" );
					util.AvatarHelp("speak_tree");
					
				}
			}
		}
	}
}
