/*
 * Handles a click on one of eleven flower pieces. Each click marks the piece collected, steps
 * progress and updates note "d20". Once the completion check passes, it adds flowers.png to the
 * inventory and plays "give_to_monster" help. Easy mode skips the Enabled test, uses the easy-mode
 * note and check, and on completion also collects the remaining flowers.
 */
using GameEntities;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class flowers : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public flowers(HOCollected ownerEntity)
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
			string[] items = { "Flower01", "Flower02", "Flower03",
							 "Flower04", "Flower05", "Flower06", "Flower07",
							 "Flower08", "Flower09", "Flower10", "Flower11"};

				// Passed with the flower list to both completion checks; what they do with it is
				// decided inside util.
				string[] items1 = { "l3Monster" };

				// This block always returns, so in easy mode the Enabled branch below is never
				// reached.
				if (GameMap.Instance.EasyMode)
				{
					Owner.ObjectCollected();

					util.StepProgress();

					util.AddSmallNoteEasyMode("d20", "Flower", items);

					if (util.IsAllItemsCollectedEasyMode(items, items1))
					{
						util.CollectRestObjects(items, true);

						GameMap.Instance.AddScreenMessage("inv_add:flowers.png, 41, 646");

						util.AvatarHelp("give_to_monster");
					}

					return;
				}

			// Outside easy mode a disabled flower ignores clicks entirely.
			if (Owner.Enabled == true)
			{
				Owner.ObjectCollected();

				util.StepProgress();

				util.AddSmallNote("d20", "Flower", items);

				if (util.IsAllItemsCollected(items, items1))
				{
					GameMap.Instance.AddScreenMessage("inv_add:flowers.png, 41, 646");

					util.AvatarHelp("give_to_monster");
				}
			}
		}
		#endregion
	}
}
