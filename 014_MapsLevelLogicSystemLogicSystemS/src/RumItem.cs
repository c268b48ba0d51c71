/*
 * Handles a click on one rum bottle. It marks the bottle collected, advances progress and rebuilds
 * note b2. When the whole set of ten is done, it puts the rum item into the inventory and points
 * the player to Pirat_6, whose pirat Click accepts the rum cursor.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class RumItem : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public RumItem(GameEntities.HOCollected ownerEntity)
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
			string[] itemsList = new string[10]
			{
				"l7_Rum01_0",
				"l7_Rum02_0",
				"l7_Rum03_0",
				"l7_Rum04_0",
				"l7_Rum05_0",
				"l7_Rum06_0",
				"l7_Rum07_0",
				"l7_Rum08_0",
				"l7_Rum09_0",
				"l7_Rum10_0"
			};
			string[] collectiblesList = new string[1]
			{
				"Pirat_6"
			};
			// In easy mode the click is accepted even if the owner is disabled, and the easy-mode
			// note and completion check are used. Otherwise the owner must be enabled.
			if (GameEntities.GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				GameUtil.StepProgress();
				GameUtil.AddSmallNoteEasyMode("b2", "Rum", itemsList);
				if (GameUtil.IsAllItemsCollectedEasyMode(itemsList, collectiblesList))
				{
					// Only easy mode calls CollectRestObjects on the bottles once the easy-mode
					// completion check passes.
					GameUtil.CollectRestObjects(itemsList, true);
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:rom.png, 34, 636");
					GameUtil.AvatarHelp("give_rum");
					GameUtil.ObjectShow("Question_Pirat_6");
				}
			}
			else if (Owner.Enabled)
			{
				Owner.ObjectCollected();
				GameUtil.StepProgress();
				GameUtil.AddSmallNote("b2", "Rum", itemsList);
				if (GameUtil.IsAllItemsCollected(itemsList, collectiblesList))
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:rom.png, 34, 636");
					GameUtil.AvatarHelp("give_rum");
					GameUtil.ObjectShow("Question_Pirat_6");
				}
			}
		}
	}
}
