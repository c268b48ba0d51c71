/*
 * On the first click, at Status 0, picks up vedro. It is sent to the inventory as
 * vedro-pustoe.png, disabled and marked collected, and l4vodopad_0 is enabled so waterfall's Click
 * can fill it.
 */
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class vedro : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public vedro( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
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
				Owner.FlyToInvertory();
				Owner.Enabled = false;
				Owner.Collected = true;
				
				util.ObjectEnable("l4vodopad_0");
				util.StepProgress();

				GameMap.Instance.AddScreenMessage("inv_add:vedro-pustoe.png, 48, 638");
				util.AddSmallNote("c41", "Vedro", new string[] {"l4Vedro_0"});
				// c42 is the note that waterfall strikes out after filling.
				util.AddSmallBlackNote("c42", "Water", 1);
	
				util.AvatarHelp("vedro_water");	
			}
		}
	}
}
