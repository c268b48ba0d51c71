/*
 * Click logic for the logs in the bridge-repair set. Each accepted click marks the owner
 * collected, advances progress and posts a counter update for the logs. When all of list_all plus
 * list_required count as collected, it adds the repair item to the inventory and posts notes e1
 * and e2 with an avatar hint. Easy mode needs only half the logs, rounded up, and marks the rest
 * collected once three are found. Normal mode acts only on an enabled owner and counts all five
 * logs.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class brevno : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public brevno( GameEntities.HOCollected ownerEntity ) : base( (Engine.EntitySystem.Entity)ownerEntity )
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
			string[] list_all = new string[] { "l10_Brevno-01_0", 
											   "l10_Brevno-02_0", 
											   "l10_Brevno-03_0", 
											   "l10_Brevno-04_0",
											   "l10_Brevno-05_0",
											   "l10_Pila_0",
											   "l10_Box12_0"
											 };
	
			string[] list_brevno = new string[] { "l10_Brevno-01_0", 
											      "l10_Brevno-02_0", 
											      "l10_Brevno-03_0", 
											      "l10_Brevno-04_0",
											      "l10_Brevno-05_0",
											 	};
	
			string[] list_required = new string[] { "l10_Mostik-2_0" };
			
			if (GameEntities.GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				
				util.StepProgress();
				
				// The easy-mode goal is half the logs, rounded up: ceiling(5 / 2f) = 3.
				int max = (int)System.Math.Ceiling(list_brevno.Length / 2f);
				int founded = util.CollectedItemsCount(list_brevno);
					
				// After two logs the counter reads 3 - 2 = 1.
				GameEntities.GameMap.Instance.AddScreenMessage("counter_update:brevno, " + (max-founded));
				
				// At exactly three found, the other logs are disabled and marked collected, so
				// list_all can become complete without them.
				if (founded == 3)
				{
					util.ObjectsDisable(list_brevno);
					util.ObjectsCollected(list_brevno);
					
					GameEntities.GameMap.Instance.AddScreenMessage("pic_remove:brevno.png");
				}
				
				// The easy branch does not check Owner.Enabled, which the normal branch requires.
				if (util.IsAllItemsCollected(list_all, list_required))
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:remont.png, 40, 637");
			
					util.AddSmallNote("e1", "fix_bridge");
					util.AddSmallNote("e2", "\n");
				
					util.AvatarHelp("fix_bridge");				
				}
			}
			else if (Owner.Enabled == true)
			{
				Owner.ObjectCollected();
				
				util.StepProgress();

				int founded = util.CollectedItemsCount(list_brevno);

				// Normal mode counts down from all five logs, so two logs found gives 5 - 2 = 3.
				GameEntities.GameMap.Instance.AddScreenMessage("counter_update:brevno, " + (list_brevno.Length-founded));
				
				if (founded == 5)
					GameEntities.GameMap.Instance.AddScreenMessage("pic_remove:brevno.png");
					
				if (util.IsAllItemsCollected(list_all, list_required))
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:remont.png, 40, 637");
			
					util.AddSmallNote("e1", "fix_bridge");
					util.AddSmallNote("e2", "\n");
				
					util.AvatarHelp("fix_bridge");				
				}
			}
		}
	}
}
