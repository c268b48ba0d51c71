/*
 * Each click collects one of five pickups (l8_Gun_0, l8_Binokl_0, l8_Noj_0 and two l8_Liji) and
 * refreshes notes e1 to e4. When all five are collected, it adds liji.png to the inventory,
 * enables Chykcha and shows the give_hunters hint. chukcha at Status 4 takes liji.png and removes
 * these notes.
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
	public class hunter_tools : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public hunter_tools( HOCollected ownerEntity )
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

			string [] items = {"l8_Gun_0","l8_Binokl_0", "l8_Noj_0","l8_Liji1_0","l8_Liji2_0"};
			string [] ex = {""};

			// There is no easy-mode branch here. Every click requires an enabled owner and
			// refreshes all four notes before the completion check.
			if( Owner.Enabled )
			{
				Owner.ObjectCollected();

				util.StepProgress();

				string [] item1  = {"l8_Gun_0"};
				string [] item2 = {"l8_Binokl_0"};
				string [] item3 = {"l8_Noj_0"};
				// The two l8_Liji entries share note e4, so that note tracks two objects while e1
				// to e3 track one each.
				string [] item4 = {"l8_Liji1_0","l8_Liji2_0"};

				util.AddSmallNote("e1", "gun", item1);
				util.AddSmallNote("e2", "binokl", item2);
				util.AddSmallNote("e3", "noj", item3);
				util.AddSmallNote("e4", "liji", item4);

				if (util.IsAllItemsCollected(items, ex))
				{
					GameMap.Instance.AddScreenMessage("inv_add:liji.png, 35, 642");

					util.ObjectEnable("Chykcha");
					util.AvatarHelp("give_hunters");
				}
			}
		}

	}
}
