/*
 * Handles a single effective click on the mailbox pickup. While it is enabled, a click opens
 * "BigWnd", hides "Question_0" and steps progress.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class mailbox : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public mailbox(GameEntities.HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += (__entity) =>
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					Click();
			};
		}

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if (Owner.Enabled == true)
			{
				GameEntities.GameMap.Instance.ShowWindow("BigWnd");
				// The owner is disabled at once, so any later click fails the Enabled test and
				// progress steps only once.
				Owner.Enabled = false;
				util.ObjectHide("Question_0");
				util.StepProgress();
			}


		}
	}
}
