/*
 * Handles clicks on the seven watermelon pickups "Arbuz-01" to "Arbuz-07". Each collected pickup
 * updates note "a11" from map.cs and steps progress. Completion is tested against "Mechanizm_0".
 * When it passes, "a01" is struck out, the notes under "a1" are removed, an inventory image is
 * added, and "put_arbuzes" is both said and shown as the hint. Easy mode skips the Enabled check
 * and, on completion, calls CollectRestObjects on the whole list first.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class objects4 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public objects4(GameEntities.HOCollected ownerEntity)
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
			string[] parts = new string[]
			{
				"Arbuz-01",
				"Arbuz-02",
				"Arbuz-03",
				"Arbuz-04",
				"Arbuz-05",
				"Arbuz-06",
				"Arbuz-07"
			};

			string[] ost = new string[]
			{
				"Mechanizm_0"
			};

			if (GameEntities.GameMap.Instance.EasyMode)
			{

				Owner.ObjectCollected();

				util.AddSmallNoteEasyMode("a11", "Arbuz", parts);
				util.StepProgress();

				// In easy mode the completion steps run only after a click that collected
				// something.
				if (util.IsAllItemsCollectedEasyMode(parts, ost) == true)
				{
					util.CollectRestObjects(parts, true);

					util.StrikeoutNote("a01");
					util.RemoveNotes("a1");
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:arbuzi.png, 22, 632");
					util.Say("put_arbuzes");
					util.AvatarHelp("put_arbuzes");
				}
			}
			else
			{
				// Normal mode collects only an enabled owner, but the completion check below still
				// runs on every click.
				if (Owner.Enabled == true)
				{
					Owner.ObjectCollected();
					util.AddSmallNote("a11", "Arbuz", parts);
					util.StepProgress();
				}

				if (util.IsAllItemsCollected(parts, ost) == true)
				{
					util.StrikeoutNote("a01");
					util.RemoveNotes("a1");
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:arbuzi.png, 22, 632");
					util.Say("put_arbuzes");
					util.AvatarHelp("put_arbuzes");
				}
			}
		}
	}
}
