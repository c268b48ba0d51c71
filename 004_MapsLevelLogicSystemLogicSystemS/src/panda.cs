/*
 * Shared logic for the two pandas. Every branch updates both l10_Panda1_0 and l10_Panda2_0
 * together, so clicking either panda gives the same result. Status 0 moves both to 1 and status 1
 * moves both to 2. Status 2 starts SkafandrPuzzle without changing the status. Status 3 advances
 * progress and moves both to 4.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class panda : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public panda( GameEntities.HOCollected ownerEntity ) : base( (Engine.EntitySystem.Entity)ownerEntity )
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
				util.Say("panda1a_me");
				
				util.ObjectHide("Question_l10_Panda1_0");
				util.ObjectHide("Question_l10_Panda2_0");
				
				// Only the status 0 and status 3 branches disable the pandas, while status 1
				// leaves them clickable.
				util.ObjectDisable("l10_Panda1_0");
				util.ObjectDisable("l10_Panda2_0");
				
				util.ObjectSetStatus("l10_Panda1_0", 1);
				util.ObjectSetStatus("l10_Panda2_0", 1);
			}
			else if (Owner.Status == 1)
			{
				util.Say("panda2a_me");
				
				util.ObjectHide("Question_l10_Panda1_0");
				util.ObjectHide("Question_l10_Panda2_0");
				
				util.ObjectSetStatus("l10_Panda1_0", 2);
				util.ObjectSetStatus("l10_Panda2_0", 2);
			}
			else if (Owner.Status == 2)
			{
				util.Exec("SkafandrPuzzle");				
			}
			else if (Owner.Status == 3)
			{
				util.StepProgress();
				
				util.Say("Smile", "panda4a_me");
				
				util.ObjectHide("Question_l10_Panda1_0");
				util.ObjectHide("Question_l10_Panda2_0");
			
				util.ObjectDisable("l10_Panda1_0");
				util.ObjectDisable("l10_Panda2_0");
		
				util.ObjectSetStatus("l10_Panda1_0", 4);
				util.ObjectSetStatus("l10_Panda2_0", 4);
			}
		}
	}
}
