/*
 * Handles clicks on the three bone pickups "Bone-01" to "Bone-03". Each collected bone rewrites
 * note "a21" and steps progress. When the set is complete against "Miska", note "a22" lists
 * "Miska", an inventory image is added and the hint turns to "put_bones". Easy mode collects
 * without checking Enabled and also collects any remaining bones through CollectRestObjects.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class objects3 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public objects3(GameEntities.HOCollected ownerEntity)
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
				"Bone-01",
				"Bone-02",
				"Bone-03"
			};

			string[] ost = new string[]
			{
				"Miska"
			};

			if (GameEntities.GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();

				util.AddSmallNoteEasyMode("a21", "Bone", parts);
				util.StepProgress();

				// In easy mode the completion test sits inside the branch that always collects, so
				// it runs once per click.
				if (util.IsAllItemsCollectedEasyMode(parts, ost) == true)
				{
					util.CollectRestObjects(parts, true);

					util.AddSmallNote("a22", "Miska", ost);
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:kosti.png, 41, 704");
					util.AvatarHelp("put_bones");
				}

			}
			else
			{
				if (Owner.Enabled == true)
				{
					Owner.ObjectCollected();
					util.AddSmallNote("a21", "Bone", parts);
					util.StepProgress();
				}

				// In normal mode this test runs even when the owner was disabled and nothing was
				// collected.
				if (util.IsAllItemsCollected(parts, ost) == true)
				{
					util.AddSmallNote("a22", "Miska", ost);
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:kosti.png, 41, 704");
					util.AvatarHelp("put_bones");
				}
			}
		}
	}
}
