/*
 * Drives the captain's conversations with a Status counter. Each click at Status 0, 1 or 2 starts
 * that stage's "_me" dialog, moves Status up by one, hides Question_Capitan_0 and disables the
 * owner. MapLogic.DialogClosed continues each chain. At Status 3 or above a click does nothing.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class capitan : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public capitan(GameEntities.HOCollected ownerEntity)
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
				GameUtil.Say("capitan1a_me");
				Owner.Status = 1;
				GameUtil.ObjectHide("Question_Capitan_0");
				Owner.Enabled = false;
			}
			else if (Owner.Status == 1)
			{
				GameUtil.Say("capitan2a_me");
				Owner.Status = 2;
				GameUtil.ObjectHide("Question_Capitan_0");
				Owner.Enabled = false;
				GameUtil.StrikeoutNote("a_0");
				GameUtil.RemoveNotes("b");
				GameUtil.RemoveNotes("c");
				GameUtil.RemoveNotes("d");
				GameUtil.RemoveNotes("e");
				GameUtil.RemoveNotes("f");
				GameUtil.RemoveNotes("g");
				GameUtil.RemoveNotes("h");
			}
			else if (Owner.Status == 2)
			{
				GameUtil.Say("capitan3a_me");
				Owner.Status = 3;
				GameUtil.ObjectHide("Question_Capitan_0");
				Owner.Enabled = false;
				// Stage 3 strikes out the repair heading i1 and removes note i2.
				GameUtil.StrikeoutNote("i1");
				GameUtil.RemoveNotes("i2");
			}
		}
	}
}
