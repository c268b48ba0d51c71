/*
 * Each click collects one of nine pickups: five l8_Brevno, three l8_Spichka and l8_Korobok_0.
 * Notes c1 to c3 track each group. Once all nine are gathered, it adds kaster.png to the
 * inventory, enables Chykcha and shows the give_koster hint. chukcha at Status 2 takes kaster.png
 * and removes these three notes.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.Renderer;
using GameEntities;
using System.Windows;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class koster_ingridients : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public koster_ingridients(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				{
					Click();
				}
			};
		}

		[FieldSerialize]
		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			// items is the union of item1, item2 and item3 (5 + 3 + 1 = 9 names). Normal mode
			// checks all nine in one call, while easy mode checks the three groups separately.
			string[] items = { "l8_Brevno01_0", "l8_Brevno02_0", "l8_Brevno03_0", "l8_Brevno04_0", "l8_Brevno05_0", 
								"l8_Spichka_0", "l8_Spichka01_0", "l8_Spichka02_0", "l8_Korobok_0" };
			
			string[] ex = { "" };  

			string[] item1 = { "l8_Brevno01_0", "l8_Brevno02_0", "l8_Brevno03_0", "l8_Brevno04_0", "l8_Brevno05_0" };
			string[] item2 = {  "l8_Spichka_0", "l8_Spichka01_0", "l8_Spichka02_0" };
			string[] item3 = {  "l8_Korobok_0" };

			// Easy mode refreshes the three notes first and then tests each group. The nested ifs
			// require all three groups before the rest of items are collected and kaster.png is
			// added.
			if (GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				util.StepProgress();

				util.AddSmallNoteEasyMode("c1", "brevno", item1);
				util.AddSmallNoteEasyMode("c2", "spichka", item2);
				util.AddSmallNoteEasyMode("c3", "korobok", item3);
				bool isAllCollected1 = util.IsAllItemsCollectedEasyMode(item1, ex);
				bool isAllCollected2 = util.IsAllItemsCollectedEasyMode(item2, ex);
				bool isAllCollected3 = util.IsAllItemsCollectedEasyMode(item3, ex);


				if (isAllCollected1)
					if (isAllCollected2)
						if (isAllCollected3)
						{
							util.CollectRestObjects(items, true);
							GameMap.Instance.AddScreenMessage("inv_add:kaster.png, 30, 612");

							util.ObjectEnable("Chykcha");
							util.AvatarHelp("give_koster");

						}
			}
			else
			{


				// Normal mode ignores a disabled owner and refreshes the notes before the single
				// nine-item completion check.
				if (Owner.Enabled)
				{
					Owner.ObjectCollected();
					util.StepProgress();

					util.AddSmallNote("c1", "brevno", item1);
					util.AddSmallNote("c2", "spichka", item2);
					util.AddSmallNote("c3", "korobok", item3);


					if (util.IsAllItemsCollected(items, ex))
					{
						GameMap.Instance.AddScreenMessage("inv_add:kaster.png, 30, 612");

						util.ObjectEnable("Chykcha");
						util.AvatarHelp("give_koster");
					}



				}
			}

		}

	}
}
