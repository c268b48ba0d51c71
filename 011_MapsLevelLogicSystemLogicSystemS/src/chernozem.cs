/*
 * Handles clicks on one of six Chernozem pieces, which can only be collected with lopata.png on
 * the cursor. Each successful click collects and disables the owner, advances progress and
 * refreshes note m42. When util.IsAllItemsCollected reports the set done, lopata.png is swapped
 * for chernozem.png and badtree_0 is enabled for its status 5 step.
 */
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class chernozem : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public chernozem( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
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

			/// <summary>
			/// Same six names that lopata passes to EnableItemsToCollected. exceptions has no
			/// entries.
			/// </summary>
			string[] items = new string[]
			{
				"Chernozem01_0",
				"Chernozem02_0",
				"Chernozem03_0",
				"Chernozem04_0",
				"Chernozem05_0",
				"Chernozem06_0"
			};
			string[] exceptions = new string[] {};
		public void Click()
		{
			if (GameMap.Instance.IsCursor("lopata.png"))
			{
				Owner.ObjectCollected();
				Owner.Enabled = false;
				util.StepProgress();
				
				util.AddSmallNote("m42", "chernozem", items);
				
				if ( util.IsAllItemsCollected(items, exceptions) )
				{
					GameMap.Instance.AddScreenMessage("inv_remove:lopata.png");
					GameMap.Instance.AddScreenMessage("inv_add:chernozem.png, 40, 644");
					util.ObjectEnable("badtree_0");
					util.AvatarHelp("give_chernozem");
				}
			}
			else
			{
				util.Say("chernozem_error");
			}
		}
	}
}
