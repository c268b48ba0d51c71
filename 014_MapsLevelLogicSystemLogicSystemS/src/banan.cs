/*
 * Handles a click on one of seven bananas. It sends an inv_add screen message whose number pair
 * depends on how many bananas are already collected, flies the banana to the inventory, advances
 * progress and rebuilds note d2. Nothing happens unless the owner is enabled.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class banan : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public banan(GameEntities.HOCollected ownerEntity)
			: base((Engine.EntitySystem.Entity)ownerEntity)
		{
			__ownerEntity = ownerEntity;
			// The click is forwarded only while LogicSystemManager.Instance exists.
			ownerEntity.Click += delegate(GameEntities.Dynamic __entity)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					Click();
				}
			};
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
			string[] itemsList = new string[7]
			{
				"l7_Banan01_0",
				"l7_Banan02_0",
				"l7_Banan03_0",
				"l7_Banan04_0",
				"l7_Banan05_0",
				"l7_Banan06_0",
				"l7_Banan07_0"
			};
			string[] array = new string[0];
			if (Owner.Enabled)
			{
				// The count is read before FlyToInvertory is called. Counts 0 to 6 each choose a
				// different number pair, so a click at count 2 sends "inv_add:banan.png, 33, 671".
				// A count of 7 or more sends no inv_add message.
				int num = GameUtil.CollectedItemsCount(itemsList);
				if (num == 0)
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:banan.png, 33, 620");
				}
				else if (num == 1)
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:banan.png, 33, 647");
				}
				else if (num == 2)
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:banan.png, 33, 671");
				}
				else if (num == 3)
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:banan.png, 33, 696");
				}
				else if (num == 4)
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:banan.png, 73, 621");
				}
				else if (num == 5)
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:banan.png, 73, 647");
				}
				else if (num == 6)
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:banan.png, 73, 672");
				}
				Owner.FlyToInvertory();
				GameUtil.StepProgress();
				GameUtil.AddSmallNote("d2", "Banan", itemsList);
				// The collectibles list passed here is empty.
				GameUtil.IsAllItemsCollected(itemsList, array);
			}
		}
	}
}
