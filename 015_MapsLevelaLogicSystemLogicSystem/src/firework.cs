/*
 * Handles a click on the owner while it is enabled. With the "svechka.png" cursor active, it runs
 * a one-time sequence; otherwise it says "error_fireworks". The sequence disables and collects the
 * owner, stops the Pinguin1_3 path movement and plays two sounds. It then posts a screen message,
 * reveals HODynamiteExplose_0 with a timer and calls ObjectCollected on four named entities.
 */
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.FileSystem;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.EntitySystem;
using Engine.Utils;
using Engine.SoundSystem;
using Engine.PhysicsSystem;
using Engine.EntitySystem.LogicSystem;
using Engine.Serialization;
using GameEntities;
using GameCommon;
using GameEntities.LogicObjects;
using GameEntities.LogicObjects.AI;
using Engine.MapSystem;

using util = Maps_Level__LogicSystem_LogicSystemScripts.util;

namespace Maps_Level_a_LogicSystem_LogicSystemScripts
{
	public class firework : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public firework(GameEntities.HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate(GameEntities.Dynamic __entity)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					Click();
				};
			};
		}

		public GameEntities.HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
			if (Owner.Enabled)
			{
				if(GameEntities.GameMap.Instance.IsCursor("svechka.png"))
				{
					// Disabling first makes every later click fail the Enabled test, so the
					// sequence runs at most once.
					Owner.Enabled = false;
					Owner.Collected = true;

					util.ObjectSetMoveOnPath("Pinguin1_3", GameEntities.MoveTypes.Stop);

					Owner.PlaySound("HO/Sounds/hold_pinguin_bye.ogg");
					Owner.PlaySound("HO/Sounds/main_explose.ogg");

					GameEntities.GameMap.Instance.AddScreenMessage ("inv_remove:svechka.png");

					// A missing entity, or one of another type, gives null from the as cast and is
					// skipped.
					GameEntities.HOCollected hodynamitexplose = Engine.EntitySystem.Entities.Instance.GetByName("HODynamiteExplose_0") as GameEntities.HOCollected;
					if(hodynamitexplose != null)
					{
						hodynamitexplose.Visible = true;
						hodynamitexplose.AddTimer();
					};


					string[] entities = new string[]{"l7a_Fireworks_0", "l7a_Fireworks1_0", "l7a_Fireworks2_0", "l7a_Box5_0"};
					foreach(string	en in entities)
					{
						// Each missing name is skipped on its own, and the remaining entities are
						// still collected.
						GameEntities.HOCollected ho = Engine.EntitySystem.Entities.Instance.GetByName(en) as GameEntities.HOCollected;
						if(ho != null)
						{
							ho.ObjectCollected();
						};
					};
				}
				else
				{
					util.Say("error_fireworks");
				};
			}
		}
	}
}
