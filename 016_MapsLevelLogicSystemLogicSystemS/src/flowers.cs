/*
 * Handles a click on one of the four l8_flower pickups, which form a set with l8_Chashka_0. Each
 * click collects the owner and refreshes the notes. Once all five are gathered, it adds
 * podsnejniki.png to the inventory, adds note d3 and shows the made_tea hint. The body matches
 * chashka's except that normal mode refreshes d1 instead of d2 and also shows the hint.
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
	public class flowers : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public flowers( HOCollected ownerEntity )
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
			string[] items = {"l8_flower01_0","l8_flower02_0","l8_flower03_0","l8_flower04_0", "l8_Chashka_0" };
			string[] item1 = {"l8_flower01_0","l8_flower02_0","l8_flower03_0","l8_flower04_0"};
			string[] item2 = {"l8_Chashka_0"};

			string[] extra = {"l8_fire_0"};
			string[] ex = {};

			// Easy mode collects the owner regardless of Enabled and refreshes both group notes d1
			// and d2 before checking.
			if (GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				util.StepProgress();

				util.AddSmallNoteEasyMode("d1", "flower", item1);
				util.AddSmallNoteEasyMode("d2", "chashka", item2);

				// Both groups are re-checked on every click, so the final branch runs on whichever
				// click completes the second group. Extra items are collected and l8_fire_0 is
				// enabled only here.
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
				// In normal mode a disabled owner ignores the click. Only note d1 is refreshed,
				// and completion covers all five names with l8_fire_0 as the second argument.
				if (Owner.Enabled)
				{
					Owner.ObjectCollected(); 
					util.StepProgress();

					string[] item =  {"l8_flower01_0","l8_flower02_0","l8_flower03_0","l8_flower04_0"};
					util.AddSmallNote("d1", "flower", item);

					if (util.IsAllItemsCollected(items, extra))
					{
						GameMap.Instance.AddScreenMessage("inv_add:podsnejniki.png, 30, 635");
						util.AddSmallNote("d3", "made_chay");
						util.AvatarHelp("made_tea");
					}
				}
			}

		}

	}
}
