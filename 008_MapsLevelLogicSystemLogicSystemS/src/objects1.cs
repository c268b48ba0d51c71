/*
 * Handles clicks on the "Meshok" bag pickup. An enabled bag is marked Collected, its "2meshok"
 * note is struck out, the notes under "3" are struck out and removed, and progress steps. When
 * IsAllItemsCollected passes for the bag against "FlyBoat", the bag flies to the inventory and an
 * inventory screen message is posted.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class objects1 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public objects1(GameEntities.HOCollected ownerEntity)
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
			string[] parts = new string[]
			{
				"Meshok"
			};
			string[] ost = new string[]
			{
				"FlyBoat"
			};

			if (Owner.Enabled == true)
			{
				// Collected is set directly here, whereas the other pickup scripts call
				// ObjectCollected.
				Owner.Collected = true;

				util.StrikeoutNote("2meshok");
				util.StrikeoutNotes("3");
				util.RemoveNotes("3");

				util.StepProgress();

			}

			// This check runs even when the owner is disabled, so a repeated click can trigger the
			// inventory steps again.
			if (util.IsAllItemsCollected(parts, ost) == true)
			{
				Owner.FlyToInvertory();
				GameEntities.GameMap.Instance.AddScreenMessage("inv_add:bag.png, 40, 619");

				util.AvatarHelp("put_bag");
			}
		}
	}
}
