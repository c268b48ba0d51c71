/*
 * Handles a pirate who wants rum. Status 0 starts the "pirat1a_me" line, sets Status 1, hides this
 * entity's "Question_" marker and disables it. At Status 1 the pirate takes the rum only if the
 * cursor is rom.png. Any other cursor gives the "rum_error" line.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class pirat : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public pirat(GameEntities.HOCollected ownerEntity)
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
				GameUtil.Say("Suspicion", "pirat1a_me");
				Owner.Status = 1;
				GameUtil.ObjectHide("Question_" + Owner.Name);
				Owner.Enabled = false;
			}
			else if (Owner.Status == 1)
			{
				if (GameEntities.GameMap.Instance.IsCursor("rom.png"))
				{
					// The "pirat2a" line is answered in MapLogic.DialogClosed, which enables
					// Pirat_5. Status stays at 1.
					GameUtil.SayNPC("pirat", "pirat2a");
					GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:rom.png");
					GameUtil.ObjectHide("Question_" + Owner.Name);
					Owner.Enabled = false;
					// Note b1 is struck out and note b2 removed because the rum task is finished.
					GameUtil.StrikeoutNote("b1");
					GameUtil.RemoveNote("b2");
				}
				else
				{
					GameUtil.SayNPC("pirat", "rum_error");
				}
			}
		}
	}
}
