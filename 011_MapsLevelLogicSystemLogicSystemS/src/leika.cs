/*
 * On the first click, while Owner.Status is 0, collects Leika into the inventory. It is disabled
 * and marked collected, leika1.png is added, Luja_0 is enabled, and notes m43 and m44 are set.
 */
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class leika : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public leika( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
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
			// Clicks at any other status do nothing.
			if (Owner.Status == 0)
			{
				Owner.FlyToInvertory();
				util.StepProgress();
				
				Owner.Enabled = false;
				Owner.Collected = true;

				
				GameMap.Instance.AddScreenMessage("inv_add:leika1.png, 41, 640");
				util.ObjectEnable("Luja_0");
				util.AddSmallNote("m43", "Leika", new string[] {"Leika_0"});
				util.AddSmallBlackNote("m44", "Boloto_Water", 1);
	
				util.AvatarHelp("leika_water");	
			}
		}
	}
}
