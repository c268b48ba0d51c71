/*
 * Handles clicks on one of the fifteen collectable objects listed in its own array. Each click
 * collects the owner, refreshes the "a11" note and steps progress. When the set counts as
 * complete, Cherepki.png is added to the inventory and "l6_Dragon01" is enabled. Easy mode
 * completes at half the set, while normal mode needs every item.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class scull : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		//constructor
		public scull( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//subscribe to events
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity)
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					Click();
				}
			};
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded)
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					PostCreated( loaded );
				}
			};
		}

		public new GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}
		public void Click()
		{
			string[] skulls = new string[] { "l6_Skull-01_0", "l6_Skull-02_0", "l6_Skull-03_0", "l6_Skull-04_0", "l6_Skull-05_0", "l6_Skull-06_0", "l6_Skull-07_0", "l6_Skull-08_0", "l6_Skull-09_0", "l6_Skull-10_0", "l6_Skull-11_0", "l6_Skull-12_0", "l6_Skull-13_0", "l6_Skull-14_0", "l6_Skull-15_0" };

			// The easy mode branch does not test Owner.Enabled and always returns, so the normal
			// branch below runs only outside easy mode.
			if (GameEntities.GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				util.AddSmallNoteEasyMode("a11", "skull", skulls);
				util.StepProgress();

				// For 15 items, 15 / 2 = 7.5, which rounds up to 8.
				int half = (int)System.Math.Ceiling((float)skulls.Length / 2);

				// Because the test is exact equality, the block runs when the eighth item is
				// collected; the remaining items are then collected and all fifteen are disabled.
				if (util.CollectedItemsCount(skulls) == half)
				{
					util.CollectRestObjects(skulls, true);
					util.ObjectsDisable(skulls);

					util.RemoveNotes("a1");
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:Cherepki.png, 27, 630");

					util.ObjectEnable("l6_Dragon01");

					util.AvatarHelp("dragon01_skull_completed");
				}
				return;
			}

			if (Owner.Enabled)
			{
				Owner.ObjectCollected();
				util.AddSmallNote("a11", "skull", skulls);
				util.StepProgress();
				if (util.CollectedItemsCount(skulls) == skulls.Length)
				{
					util.RemoveNotes("a1");
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:Cherepki.png, 27, 630");

					util.ObjectEnable("l6_Dragon01");
				}
			}


		}

		public void PostCreated( bool loaded )
		{
			// This is the same help-index restore as in dragon01: in World mode GlobalHelpIndex is
			// raised to at least this object's HelpIndex.
			if (Engine.EntitySystem.EntitySystemWorld.Instance.SerializationMode == Engine.EntitySystem.SerializationModes.World)
			{
				if (util.GlobalHelpIndex < Owner.HelpIndex)
					util.GlobalHelpIndex = Owner.HelpIndex;
			}
		}
	}
}
