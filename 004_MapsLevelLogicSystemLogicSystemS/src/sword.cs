/*
 * Click logic for ten sword halves that form five swords of two pieces each. When the owner is
 * enabled, it collects the clicked piece and, for every pair, recounts the collected halves. It
 * posts each pair's remaining count and removes that sword's picture once both halves are in.
 * After advancing progress it checks all ten pieces plus the ninja. When the set is complete, it
 * adds the swords to the inventory, shows the ninja's question marker and gives an avatar hint.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class sword : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public sword( GameEntities.HOCollected ownerEntity ) : base( (Engine.EntitySystem.Entity)ownerEntity )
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
			string[] list_all = new string[] { "l10_Sword-01a_0", 
											   "l10_Sword-01b_0", 
											   "l10_Sword-02a_0", 
											   "l10_Sword-02b_0",
											   "l10_Sword-03a_0",
											   "l10_Sword-03b_0",
											   "l10_Sword-04a_0",
											   "l10_Sword-04b_0",
											   "l10_Sword-05a_0",
											   "l10_Sword-05b_0",
											 };
	
			string[] sword_1 = new string[] { "l10_Sword-01a_0",
											  "l10_Sword-01b_0"
									  		};
									  		
			string[] sword_2 = new string[] { "l10_Sword-02a_0",
											  "l10_Sword-02b_0"
									  		};
									  		
			string[] sword_3 = new string[] { "l10_Sword-03a_0",
											  "l10_Sword-03b_0"
									  		};
									  		
			string[] sword_4 = new string[] { "l10_Sword-04a_0",
											  "l10_Sword-04b_0"
									  		};
									  		
			string[] sword_5 = new string[] { "l10_Sword-05a_0",
											  "l10_Sword-05b_0"
									  		};
			
			string[] list_required = new string[] { "l10_Ninja_0" };
						
			if (Owner.Enabled == true)
			{
				Owner.ObjectCollected();
				
				// All five pairs are recounted on each click, not just the pair of the clicked
				// piece. With one half of sword 1 collected, the message is sword1 with 2 - 1 = 1.
				int founded = util.CollectedItemsCount(sword_1);

				GameEntities.GameMap.Instance.AddScreenMessage("counter_update:sword1, " + (sword_1.Length-founded));
				
				// Once a pair is complete its count stays 2, so pic_remove for that sword is
				// posted again on every later click.
				if (founded == 2)
					GameEntities.GameMap.Instance.AddScreenMessage("pic_remove:sword01.png");
				
				founded = util.CollectedItemsCount(sword_2);

				GameEntities.GameMap.Instance.AddScreenMessage("counter_update:sword2, " + (sword_2.Length-founded));
				
				if (founded == 2)
					GameEntities.GameMap.Instance.AddScreenMessage("pic_remove:sword02.png");
				
				
				founded = util.CollectedItemsCount(sword_3);

				GameEntities.GameMap.Instance.AddScreenMessage("counter_update:sword3, " + (sword_3.Length-founded));
				
				if (founded == 2)
					GameEntities.GameMap.Instance.AddScreenMessage("pic_remove:sword03.png");
				
				
				founded = util.CollectedItemsCount(sword_4);

				GameEntities.GameMap.Instance.AddScreenMessage("counter_update:sword4, " + (sword_4.Length-founded));
				
				if (founded == 2)
					GameEntities.GameMap.Instance.AddScreenMessage("pic_remove:sword04.png");
				
				
				founded = util.CollectedItemsCount(sword_5);

				GameEntities.GameMap.Instance.AddScreenMessage("counter_update:sword5, " + (sword_5.Length-founded));
				
				if (founded == 2)
					GameEntities.GameMap.Instance.AddScreenMessage("pic_remove:sword05.png");

				// Progress steps only after all five counters are sent, later than in the other
				// collectors, which step right after ObjectCollected.
				util.StepProgress();
				
				// list_required names the same ninja as the butterfly script, and the swords are
				// the item the ninja accepts in status 2.
				if (util.IsAllItemsCollected(list_all, list_required))
				{					
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:swords.png, 25, 634");
				
					util.ObjectShow("Question_Ninja_0");
				
					util.AvatarHelp("give_weapons");
				}
			}
		}
	}
}
