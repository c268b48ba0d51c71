/*
 * Swaps vedro-pustoe.png for vedro-polnoe.png when clicked with the empty item on the cursor. It
 * then enables badtree_0, whose status 1 step accepts the full one.
 */
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class waterfall : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public waterfall( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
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
			// Any other cursor plays spring_error and leaves the owner enabled for another try.
			if (GameMap.Instance.IsCursor("vedro-pustoe.png"))
			{
				Owner.Enabled = false;
				GameMap.Instance.AddScreenMessage("inv_remove:vedro-pustoe.png");
				GameMap.Instance.AddScreenMessage("inv_add:vedro-polnoe.png, 48, 638");
				
				util.StrikeoutNote("c42");
				util.ObjectEnable("badtree_0");
				
				util.AvatarHelp("water_tree");
				
				util.StepProgress();
			}
			else
			{
				util.Say("spring_error");
			}
		}
	}
}
