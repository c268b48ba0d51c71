/*
 * Handles a click on the l8_Chashka_0 pickup, one of five items in a set with the four l8_flower
 * pickups. Each click collects the owner and refreshes the notes. Once the whole set is gathered,
 * it adds podsnejniki.png to the inventory and adds note d3. The flowers script has nearly the
 * same body, so whichever of the five is picked last completes the set.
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
	public class chashka : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public chashka( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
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
			// items lists all five names. item1 and item2 split it into the four flowers and the
			// single l8_Chashka_0 entry, which feed notes d1 and d2.
			string[] items = {"l8_flower01_0","l8_flower02_0","l8_flower03_0","l8_flower04_0", "l8_Chashka_0" };
			string[] item1 = {"l8_flower01_0","l8_flower02_0","l8_flower03_0","l8_flower04_0"};
			string[] item2 = {"l8_Chashka_0"};

			string[] extra = {"l8_fire_0"};
			string[] ex = {};

			// Easy mode checks the two groups separately with an empty second list. The nested ifs
			// require both groups before the rest of items are collected and l8_fire_0 is enabled.
			if (GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				util.StepProgress();

				util.AddSmallNoteEasyMode("d1", "flower", item1);
				util.AddSmallNoteEasyMode("d2", "chashka", item2);

				bool isAllCollected1 =  util.IsAllItemsCollectedEasyMode(item1, ex);
				bool isAllCollected2 =  util.IsAllItemsCollectedEasyMode(item2, ex);

				if (isAllCollected1)
					if (isAllCollected2)
					{
						util.CollectRestObjects(items, true);
						util.ObjectEnable("l8_fire_0");
						GameMap.Instance.AddScreenMessage("inv_add:podsnejniki.png, 30, 635");
						util.AddSmallNote("d3", "made_chay");
						util.AvatarHelp("made_tea");
					}
			}
			else
			{
				// In normal mode a disabled owner ignores the click. Completion is checked over
				// all five names with l8_fire_0 as the second argument, and unlike flowers no
				// avatar hint is shown.
				if (Owner.Enabled)
				{
					Owner.ObjectCollected(); 
					util.StepProgress();

					string[] item =  {"l8_Chashka_0"};
					util.AddSmallNote("d2", "chashka", item);

					if (util.IsAllItemsCollected(items, extra))
					{
						GameMap.Instance.AddScreenMessage("inv_add:podsnejniki.png, 30, 635");
						util.AddSmallNote("d3", "made_chay");
					}
				}
			}

		}

	}
}
