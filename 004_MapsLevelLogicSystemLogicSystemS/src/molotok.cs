/*
 * Click logic for the hammer in the bridge-repair set. When the owner is enabled, it marks the
 * hammer collected, advances progress, sets its counter to 0 and removes its picture. It then runs
 * the same list_all and list_required check as the log and saw scripts. Whichever of these scripts
 * sees the set complete adds the repair item to the inventory and posts notes e1 and e2.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class molotok : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public molotok( GameEntities.HOCollected ownerEntity ) : base( (Engine.EntitySystem.Entity)ownerEntity )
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
	
			string[] list_required = new string[] { "l10_Mostik-2_0" };
			
			if (Owner.Enabled == true)
			{
				Owner.ObjectCollected();
				
				util.StepProgress();

				// There is a single hammer, so its counter goes straight to 0 rather than being
				// computed from a list.
				GameEntities.GameMap.Instance.AddScreenMessage("counter_update:molot, 0");
				GameEntities.GameMap.Instance.AddScreenMessage("pic_remove:molot.png");
				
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
