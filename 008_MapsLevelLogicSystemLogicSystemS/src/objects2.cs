/*
 * Handles a click on any of the twelve tool pickups. An enabled pickup is collected, the seven
 * tool note lines "a11" to "a17" that map.cs wrote are rewritten, and progress steps. The
 * completion test against "Sunduk" runs on every click. Once it passes, "a01" is struck out, the
 * notes under "a1" are removed, an inventory image is added by screen message, and the hint moves
 * on to "open_chest".
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class objects2 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public objects2(GameEntities.HOCollected ownerEntity)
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
			// parts is the union of part_1 to part_7 below, 1 + 4 + 1 + 1 + 1 + 3 + 1 = 12 names.
			string[] parts = new string[]
			{
				"Lypa",
				"Karandash-1",
				"Karandash-2",
				"Karandash-3",
				"Karandash-4",
				"Topor",
				"Lopata",
				"Gun",
				"Kuvalda-1",
				"Kuvalda-2",
				"Kuvalda-3",
				"Kyvshin"
			};

			string[] ost = new string[]
			{
				"Sunduk"
			};

			if (Owner.Enabled == true)
			{
				// Only an enabled owner is collected, so clicks on a disabled tool skip straight
				// to the completion test.
				Owner.ObjectCollected();

				string[] part_1 = new string[] { "Lypa" };
				string[] part_2 = new string[] { "Karandash-1", "Karandash-2", "Karandash-3", "Karandash-4" };
				string[] part_3 = new string[] { "Topor" };
				string[] part_4 = new string[] { "Lopata" };
				string[] part_5 = new string[] { "Gun" };
				string[] part_6 = new string[] { "Kuvalda-1", "Kuvalda-2", "Kuvalda-3" };
				string[] part_7 = new string[] { "Kyvshin" };

				// The keys and group splits match the ones map.cs writes for "me_find_tools", so
				// these calls update the same lines.
				util.AddSmallNote("a11", "Lypa", part_1);
				util.AddSmallNote("a12", "Karandash", part_2);
				util.AddSmallNote("a13", "Topor", part_3);
				util.AddSmallNote("a14", "Lopata", part_4);
				util.AddSmallNote("a15", "Gun", part_5);
				util.AddSmallNote("a16", "Kuvalda", part_6);
				util.AddSmallNote("a17", "Kyvshin", part_7);

				util.StepProgress();

			}

			// A click on a disabled tool, once all twelve are done, passes this test again and
			// repeats the completion steps.
			if (util.IsAllItemsCollected(parts, ost) == true)
			{
				util.StrikeoutNote("a01");
				util.RemoveNotes("a1");
				GameEntities.GameMap.Instance.AddScreenMessage("inv_add:hlam.png,33, 609");
				util.AvatarHelp("open_chest");
			}
		}
	}
}
