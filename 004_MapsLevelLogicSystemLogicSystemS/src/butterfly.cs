/*
 * Click logic for the eight butterflies wanted by the ninja. Each accepted click collects the
 * owner, advances progress and updates note d3. Once the butterflies and the ninja in
 * list_required count as collected, it adds the butterflies to the inventory, shows the ninja's
 * question marker and gives an avatar hint. Easy mode uses the EasyMode variants of the note and
 * completion checks and collects any remaining butterflies. Normal mode acts only when the owner
 * is enabled.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class butterfly : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public butterfly( GameEntities.HOCollected ownerEntity ) : base( (Engine.EntitySystem.Entity)ownerEntity )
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
			string[] list_all = new string[] { "l10_Babochka02_0", 
											   "l10_Babochka03_0", 
											   "l10_Babochka04_0", 
											   "l10_Babochka06_0",
											   "l10_Babochka07_0",
											   "l10_Babochka08_0",
											   "l10_Babochka09_0",
											   "l10_Babochka10_0"
											 };
	
			string[] list_required = new string[] { "l10_Ninja_0" };
						
			if (GameEntities.GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				
				util.StepProgress();
				util.AddSmallNoteEasyMode("d3", "butterfly", list_all);
			
				if (util.IsAllItemsCollectedEasyMode(list_all, list_required))
				{
					// The remaining butterflies are collected only after the easy-mode completion
					// check has passed.
					util.CollectRestObjects(list_all, true);
			
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:babochki.png, 18, 633");
				
					util.ObjectShow("Question_Ninja_0");
				
					util.AvatarHelp("give_butterflys");
				}
			}
			else if (Owner.Enabled == true)
			{
				Owner.ObjectCollected();
				
				util.StepProgress();
				util.AddSmallNote("d3", "butterfly", list_all);
			
				if (util.IsAllItemsCollected(list_all, list_required))
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:babochki.png, 18, 633");
				
					util.ObjectShow("Question_Ninja_0");
				
					util.AvatarHelp("give_butterflys");
				}
			}
		}
	}
}
