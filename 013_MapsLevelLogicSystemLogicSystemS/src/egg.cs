/*
 * Logic for one egg in a set of five named eggs. PostCreated starts the owner's timer and, when a
 * saved game is loaded, lifts the global help index. Click collects the egg, decrements the shared
 * ObjectsToCollect counter and works out how many eggs are still needed. In easy mode only half
 * the set, rounded up, is needed. The on-screen counter is then either updated or removed. Once it
 * is removed, CollectRestObjects is called for the whole set, and if ObjectsToCollect has reached
 * zero the a11 note is replaced by an inventory picture.
 */
using Engine;
using Engine.EntitySystem.LogicSystem;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class egg : LogicEntityObject
	{
        private GameEntities.HOCollected __ownerEntity;

		public egg(GameEntities.HOCollected ownerEntity)
            : base(ownerEntity)
		{
            __ownerEntity = ownerEntity;

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				PostCreated( loaded );
			};

			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				Click( );
			};

		}

        public new GameEntities.HOCollected Owner { get { return __ownerEntity; } }

        public void PostCreated( bool loaded )
		{
            Owner.AddTimer();

            // Only on loading a saved game, raise the global help index to at least this object's
            // index so hints never go backwards.
            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex)
                util.GlobalHelpIndex = Owner.HelpIndex;
        }

        public void Click()
        {
            // A disabled egg ignores clicks, so nothing is collected or decremented.
            if (!Owner.Enabled)
                return;

            string[] all = new string[] { "l6_egg01_0", "l6_egg02_0", "l6_egg03_0", "l6_egg04_0", "l6_egg05_0" };
            Owner.ObjectCollected();
            util.StepProgress();
            util.ObjectsToCollect--;
            int count = 0;
            // Example: easy mode needs (5 + 1) / 2 = 3 eggs, so with 2 counted as collected the
            // remaining count is 1. Normal mode needs all 5, so the same case leaves 3.
            if (GameMap.Instance.EasyMode)
                count = (all.Length + 1) / 2 - util.CollectedItemsCount(all);
            else
                count = all.Length - util.CollectedItemsCount(all);

            if (count <= 0)
            {
                GameMap.Instance.AddScreenMessage("pic_remove:l6_egg.png");
                GameMap.Instance.AddScreenMessage("counter_remove:l6_egg");

                if (util.ObjectsToCollect <= 0)
                {
                    util.RemoveNotes("a11");
                    GameMap.Instance.AddScreenMessage("inv_add:flower-1.png, 32, 640");
                    util.AvatarHelp("straus_items_completed");
                }

                util.CollectRestObjects(all, true);
            }
            else
                GameMap.Instance.AddScreenMessage(string.Format("counter_update:l6_egg, {0}", count));
        }
	};
}
