/*
 * Handles clicks on the items of a fruit set. Each enabled item marks itself collected, advances
 * progress and updates its on-screen counter, using Owner.TextUserData as the item key; the two
 * apples share one counter. When IsAllItemsCollected reports the whole list done, frukti.png joins
 * the inventory and the make_head hint appears.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.SoundSystem;
using Engine.UISystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.MapSystem.LogicSystem;
using GameEntities;
using GameEntities.LogicSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a Logic Entity Object Type.
	/// </summary>
	public class fruits : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public fruits( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//registration of event handlers

			ownerEntity.Click += delegate( Dynamic __entity )
			{

				//check if logic system enabled on this map
				if( LogicSystemManager.Instance != null )
					Click();
			};

		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			// These are the names checked by IsAllItemsCollected below.
			string[] list_items = new string[] {
			"l13_Apple1_0",
			"l13_Apple2_0",
			"l13_Arbuz_0",
			"l13_Banan01_0",
			"l13_Morkovka_0",
			"l13_Ochki_0",
			"l13_vinograd_0"};
			string[] list_apples = new string[] {
			"l13_Apple1_0",
			"l13_Apple2_0"};
			string[] list_pies = new string[] {""};

			// Apples counter hack
			if (Owner.Enabled)
			{
				Owner.ObjectCollected();
				util.StepProgress();
				
				// hack #1: apple counter
				if (Owner.TextUserData == "apple")
				{
					// update apples
					int apples = list_apples.Length - util.CollectedItemsCount(list_apples);
					// Remaining apples are the list length minus the collected count: if
					// CollectedItemsCount returns 1, then 2 - 1 = 1 and the counter shows 1. At 0
					// the apple picture is removed instead.
					if (apples == 0)
						GameMap.Instance.AddScreenMessage("pic_remove:apple.png");
					else
					    GameMap.Instance.AddScreenMessage("counter_update:apple, " + apples);
				}
				else
				{
					// update the other item
					GameMap.Instance.AddScreenMessage("pic_remove:" + Owner.TextUserData + ".png");
					// Each item that is not an apple counts as one, so its picture is removed and
					// its counter set to 0. A TextUserData of x gives pic_remove:x.png.
					GameMap.Instance.AddScreenMessage("counter_update:" + Owner.TextUserData + ", 0");
				}
				// hack #1 end
				
				if (util.IsAllItemsCollected(list_items, list_pies))
				{
					GameMap.Instance.AddScreenMessage("inv_add:frukti.png, 30, 638,fruits");
					util.AvatarHelp("make_head");
				}
			}
		}
	}
}
