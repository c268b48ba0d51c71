/*
 * Connects one collectible map object to its level logic by forwarding the owner's post-creation
 * and click events to handlers, which run only while LogicSystemManager.Instance exists.
 * Post-creation starts the owner's timer and, during world loading, raises the shared
 * util.GlobalHelpIndex. A click collects the object, updates the note and progress, and once
 * enough of the ten fish are collected enables l6_Dragon01 and removes the notes.
 */
using System;
using Engine.EntitySystem.LogicSystem;
using Engine.EntitySystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class fish : LogicEntityObject
    {
		
		private GameEntities.HOCollected __ownerEntity;

		public fish(GameEntities.HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.PostCreated += delegate(Engine.EntitySystem.Entity __entity, bool loaded)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					PostCreated(loaded);
				}
			};

			ownerEntity.Click += delegate(GameEntities.Dynamic __entity)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					Click();
				}
			};
		}

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
	

		public void PostCreated(bool loaded)
		{
			Owner.AddTimer();

			if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World)
			{
				// Only ever raises the counter, so after loading it holds the largest help index
				// among these objects.
				if (util.GlobalHelpIndex < Owner.HelpIndex)
					util.GlobalHelpIndex = Owner.HelpIndex;
			}
		}

		public void Click()
		{
			string[] fish = new string[] 
			{
				"l6_fish01_0",
				"l6_fish02_0",
				"l6_fish03_0",
				"l6_fish04_0",
				"l6_fish05_0",
				"l6_fish06_0",
				"l6_fish07_0",
				"l6_fish08_0",
				"l6_fish09_0",
				"l6_fish10_0"
			};

			if (GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				util.AddSmallNoteEasyMode("a11", "fish", fish);

				util.StepProgress();

				// Ten names give Math.Ceiling(10 / 2f) = 5 collections needed. Outside easy mode,
				// all ten are needed.
				int completeCount = (int)Math.Ceiling((float)fish.Length / 2f);
				if (util.CollectedItemsCount(fish) == completeCount)
				{
					util.CollectRestObjects(fish, true);
					util.ObjectsDisable(fish);
					util.ObjectEnable("l6_Dragon01");
					util.RemoveNotes("a1");

					GameMap.Instance.AddScreenMessage("inv_add:Fish.png, 17, 622");

					util.AvatarHelp("dragon01_fish_completed");
				}
			}
			else
			{
				if (Owner.Enabled)
				{
					Owner.ObjectCollected();
					util.AddSmallNote("a11", "fish", fish);

					util.StepProgress();

					if (util.CollectedItemsCount(fish) == fish.Length)
					{
						util.ObjectEnable("l6_Dragon01");
						util.RemoveNotes("a1");

						GameMap.Instance.AddScreenMessage("inv_add:Fish.png, 17, 622");
					}
				}
			}

		}
    }
}
