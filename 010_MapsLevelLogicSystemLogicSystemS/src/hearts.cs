/*
 * Handles a click on one of eleven heart pieces. Each click marks the piece collected, steps
 * progress and updates note "d40". Once the completion check passes, it adds hearts.png to the
 * inventory and plays "give_to_monster" help. Easy mode skips the Enabled test, uses the easy-mode
 * note and check, and on completion also collects the remaining hearts.
 */
using GameEntities;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class hearts : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public hearts(HOCollected ownerEntity)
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
				string[] items = { "Heart01", "Heart02", "Heart03",
							 "Heart04", "Heart05", "Heart06", "Heart07",
							 "Heart08", "Heart09", "Heart10", "Heart11" };

				// Passed with the heart list to both completion checks; its role is decided inside
				// util.
				string[] items1 = { "l3Monster" };

				// This block always returns, so in easy mode the Enabled branch below is never
				// reached.
				if (GameMap.Instance.EasyMode)
				{
					Owner.ObjectCollected();

					util.StepProgress();

					util.AddSmallNoteEasyMode("d40", "Heart", items);

					if (util.IsAllItemsCollectedEasyMode(items, items1))
					{
						util.CollectRestObjects(items, true);
						GameMap.Instance.AddScreenMessage("inv_add:hearts.png, 38, 644");
						util.AvatarHelp("give_to_monster");
					}

					return;
				}

			// Outside easy mode a disabled heart ignores clicks entirely.
			if (Owner.Enabled == true)
				{
					Owner.ObjectCollected();
					
					util.StepProgress();

					util.AddSmallNote("d40", "Heart", items);

					if (util.IsAllItemsCollected(items, items1))
				{
					GameMap.Instance.AddScreenMessage("inv_add:hearts.png, 38, 644");
					util.AvatarHelp("give_to_monster");
				}
				}
		}
		#endregion
	}
}
