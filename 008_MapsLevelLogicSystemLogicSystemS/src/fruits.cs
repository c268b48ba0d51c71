/*
 * Handles a click on any of the nineteen fruit and vegetable pickups listed in parts. A collected
 * click marks the owner collected, rewrites the four group note lines "11" to "14" and steps
 * progress. Once the fruit stage is complete, it strikes out "01products", removes the notes under
 * "1" and moves the dialogue and the hint on to the bag. Easy mode and normal mode take separate
 * paths. Easy mode tests each group on its own and then collects what is left, while normal mode
 * tests the whole list against "Meshok".
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class fruits : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public fruits(GameEntities.HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			// Click is forwarded only while a LogicSystemManager instance exists, so a click that
			// arrives without one does nothing.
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
			// parts is the union of the four group arrays below (12 + 4 + 2 + 1 = 19 names), and
			// ost holds the single follow-up item "Meshok".
			string[] parts = new string[]
			{
				"Aple01",
				"Aple02",
				"Aple03",
				"Aple04",
				"Aple05",
				"Aple06",
				"Aple07",
				"Aple08",
				"Aple09",
				"Aple10",
				"Aple11",
				"Aple14",
				"Tikva-1",
				"Tikva-2",
				"Tikva-3",
				"Tikva-4",
				"Kapusta-1",
				"Kapusta-2",
				"Dina-1"
			};

			string[] ost = new string[]
			{
				"Meshok"
			};

			// The easy branch never reads Owner.Enabled, so every click here collects the owner
			// and steps progress.
			if (GameEntities.GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();

				string[] items_1 = new string[]
				{
				"Aple01",
				"Aple02",
				"Aple03",
				"Aple04",
				"Aple05",
				"Aple06",
				"Aple07",
				"Aple08",
				"Aple09",
				"Aple10",
				"Aple11",
				"Aple14"
				};
				string[] items_2 = new string[]
				{
				"Tikva-1",
				"Tikva-2",
				"Tikva-3",
				"Tikva-4"
				};
				string[] items_3 = new string[]
				{
				"Kapusta-1",
				"Kapusta-2"
				};
				string[] items_4 = new string[]
				{
				"Dina-1"
				};
				string[] smth = new string[]
				{
				};

				util.AddSmallNoteEasyMode("11", "Aple", items_1);
				util.AddSmallNoteEasyMode("12", "Tikva", items_2);
				util.AddSmallNoteEasyMode("13", "Kapusta", items_3);
				util.AddSmallNoteEasyMode("14", "Dina", items_4);

				util.StepProgress();

				// Each group is tested with the empty smth array as its second argument, not with
				// ost.
				bool all1 = util.IsAllItemsCollectedEasyMode(items_1, smth);
				bool all2 = util.IsAllItemsCollectedEasyMode(items_2, smth);
				bool all3 = util.IsAllItemsCollectedEasyMode(items_3, smth);
				bool all4 = util.IsAllItemsCollectedEasyMode(items_4, smth);

				// All four groups must report complete before anything past StepProgress runs. For
				// example, with all 12 apples collected but "Tikva-4" still missing, all2 is false
				// and the bag stage does not start.
				if (all1 == true)
				{
					if (all2 == true)
					{
						if (all3 == true)
						{
							if (all4 == true)
							{
								// The remaining pickups in parts are collected first, and only
								// then is "Meshok" enabled for collection.
								util.CollectRestObjects(parts, true);
								util.EnableItemsToCollected(ost);

								util.StrikeoutNote("01products");
								util.RemoveNotes("1");
								util.Say("me_find_bag");
								util.AvatarHelp("find_bag");
							}
						}
					}
				}
			}
			else
			{
				// In normal mode only an enabled owner is collected and counted.
				if (Owner.Enabled == true)
				{
					Owner.ObjectCollected();

					string[] items_1 = new string[]
					{
					"Aple01",
					"Aple02",
					"Aple03",
					"Aple04",
					"Aple05",
					"Aple06",
					"Aple07",
					"Aple08",
					"Aple09",
					"Aple10",
					"Aple11",
					"Aple14"
					};
					string[] items_2 = new string[]
					{
					"Tikva-1",
					"Tikva-2",
					"Tikva-3",
					"Tikva-4"
					};
					string[] items_3 = new string[]
					{
					"Kapusta-1",
					"Kapusta-2"
					};
					string[] items_4 = new string[]
					{
					"Dina-1"
					};

					util.AddSmallNote("11", "Aple", items_1);
					util.AddSmallNote("12", "Tikva", items_2);
					util.AddSmallNote("13", "Kapusta", items_3);
					util.AddSmallNote("14", "Dina", items_4);

					util.StepProgress();

				}

				// The whole-stage check runs on every click, even when the owner was disabled and
				// nothing was collected above.
				if (util.IsAllItemsCollected(parts, ost) == true)
				{
					util.StrikeoutNote("01products");
					util.RemoveNotes("1");
					util.Say("me_find_bag");
					util.AvatarHelp("find_bag");
				}
			}
		}
	}
}
