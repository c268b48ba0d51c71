/*
 * Handles picking up a recipe ingredient. Each click marks one of nineteen items collected, steps
 * progress and redraws six group notes "с41" to "с46" plus a "с49" line break. On completion it
 * adds ingridients.png to the inventory, enables "Kamin", plays "made_bulki" help, removes notes
 * "с4" and strikes out "с30". Easy mode ignores Enabled and tests each group on its own, then
 * collects leftovers. Normal mode tests the whole list in one check.
 */
using GameEntities;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class ingridients : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public ingridients(HOCollected ownerEntity)
			: base(ownerEntity)
		{

			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				//LogicSystemManager.Instance == null when game turned off
				if (LogicSystemManager.Instance == null)
					return;

				Click();
			};
		}


		public void Click()
		{
			// The union of items2 to items7 (1 + 3 + 7 + 2 + 1 + 5 = 19 names); it feeds the
			// normal-mode check and the easy-mode leftover collection.
			string[] items = { "Kastrula", "Wheat1", "Wheat2", "Wheat3",
							 "Egg01", "Egg02", "Egg03", "Egg04", "Egg05",
							 "Egg06", "Egg07", "GeoSphere01", "GeoSphere02",
							 "Milk", "Champaign01", "Champaign02", "Champaign03",
							 "Champaign04", "Champaign05"};

				// items1 and items8 are both empty and are only passed as the second argument of
				// the completion checks.
				string[] items1 = {};

				string[] items2 = { "Kastrula" };
				string[] items3 = { "Wheat1", "Wheat2", "Wheat3" };
				string[] items4 = { "Egg01", "Egg02", "Egg03", "Egg04", "Egg05", "Egg06", "Egg07" };
				string[] items5 = { "GeoSphere01", "GeoSphere02" };
				string[] items6 = { "Milk" };
				string[] items7 = { "Champaign01", "Champaign02", "Champaign03", "Champaign04", "Champaign05" };
				string[] items8 = {};
				
				if (GameMap.Instance.EasyMode)
				{
					Owner.ObjectCollected();

					util.StepProgress();

					util.AddSmallNoteEasyMode("с41", "Kastrula", items2);
					util.AddSmallNoteEasyMode("с42", "Wheat", items3);
					util.AddSmallNoteEasyMode("с43", "Egg", items4);
					util.AddSmallNoteEasyMode("с44", "Dyna", items5);
					util.AddSmallNoteEasyMode("с45", "Milk", items6);
					util.AddSmallNoteEasyMode("с46", "Champaign", items7);
					// The line-break note uses the plain AddSmallNote even in easy mode.
					util.AddSmallNote("с49", "\n");

					// Each group is judged separately. For example, all three wheat items
					// collected makes ok2 true even while eggs are still missing.
					bool ok1 = util.IsAllItemsCollectedEasyMode(items2, items8);
					bool ok2 = util.IsAllItemsCollectedEasyMode(items3, items8);
					bool ok3 = util.IsAllItemsCollectedEasyMode(items4, items8);
					bool ok4 = util.IsAllItemsCollectedEasyMode(items5, items8);
					bool ok5 = util.IsAllItemsCollectedEasyMode(items6, items8);
					bool ok6 = util.IsAllItemsCollectedEasyMode(items7, items8);

					// Completion runs only when all six groups pass. CollectRestObjects then gets
					// the full nineteen-item list.
					if (ok1 && ok2 && ok3 && ok4 && ok5 && ok6)
					{
						util.CollectRestObjects(items, true);
						GameMap.Instance.AddScreenMessage("inv_add:ingridients.png, 27, 665");

						util.ObjectEnable("Kamin");
						util.AvatarHelp("made_bulki");
						util.RemoveNotes("с4");

						//strikeout note3
						util.StrikeoutNote("с30");
					}

					// Easy mode always returns here, so the Enabled branch below is never reached.
					return;
				}

			// Outside easy mode a disabled ingredient ignores clicks.
			if (Owner.Enabled == true)
			{
				Owner.ObjectCollected();

				util.StepProgress();

				util.AddSmallNote("с41", "Kastrula", items2);
				util.AddSmallNote("с42", "Wheat", items3);
				util.AddSmallNote("с43", "Egg", items4);
				util.AddSmallNote("с44", "Dyna", items5);
				util.AddSmallNote("с45", "Milk", items6);
				util.AddSmallNote("с46", "Champaign", items7);
				util.AddSmallNote("с49", "\n");

				// One check over all nineteen names, with an empty second list, replaces the six
				// group checks of easy mode.
				if (util.IsAllItemsCollected(items, items1))
				{
					GameMap.Instance.AddScreenMessage("inv_add:ingridients.png, 27, 665");

					util.ObjectEnable("Kamin");
					util.AvatarHelp("made_bulki");
					util.RemoveNotes("с4");

					//strikeout note3
					util.StrikeoutNote("с30");
				}
			}
		}
		#endregion
	}
}
