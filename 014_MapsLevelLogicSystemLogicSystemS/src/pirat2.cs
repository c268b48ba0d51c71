/*
 * Same pattern as pirat, but for the tool task. Status 0 starts "pirat3a_me" and sets Status 1. At
 * Status 1 the pirate takes the tools only if the cursor is scope.png, the item instruments adds
 * when the set is complete. Any other cursor gives the "tools_error" line.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class pirat2 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public pirat2(GameEntities.HOCollected ownerEntity)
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
			if (Owner.Status == 0)
			{
				GameUtil.Say("Suspicion", "pirat3a_me");
				Owner.Status = 1;
				GameUtil.ObjectHide("Question_" + Owner.Name);
				Owner.Enabled = false;
			}
			else if (Owner.Status == 1)
			{
				if (GameEntities.GameMap.Instance.IsCursor("scope.png"))
				{
					// MapLogic.DialogClosed answers "pirat4a" by enabling Pirat_0. Status stays at
					// 1.
					GameUtil.SayNPC("pirat", "pirat4a");
					GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:scope.png");
					GameUtil.ObjectHide("Question_" + Owner.Name);
					Owner.Enabled = false;
					// Heading c1 is struck out and the c2 group notes are removed.
					GameUtil.StrikeoutNote("c1");
					GameUtil.RemoveNotes("c2");
				}
				else
				{
					GameUtil.SayNPC("pirat", "tools_error");
				}
			}
		}
	}
}
