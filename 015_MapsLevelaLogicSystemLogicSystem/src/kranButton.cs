/*
 * On every click of the owner, starts the "Action" animation and a timer on l7a_Kran_0, stops the
 * Pinguin1_0 path movement, plays a sound and disables the owner. Click itself does not test
 * Enabled, unlike the other click handlers here.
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
	public class kranButton : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public kranButton(GameEntities.HOCollected ownerEntity) : base(ownerEntity)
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
			GameEntities.HOCollected kran = Engine.EntitySystem.Entities.Instance.GetByName("l7a_Kran_0") as GameEntities.HOCollected;
			// If l7a_Kran_0 is absent or not an HOCollected, the animation and timer are skipped.
			// The Pinguin1_0 stop, the sound and the disable still run.
			if(kran != null)
			{
				kran.SetAnimation("Action", false);
				kran.AddTimer();
			};

			util.ObjectSetMoveOnPath("Pinguin1_0", GameEntities.MoveTypes.Stop);
			Owner.PlaySound("HO/Sounds/hold_pinguin_bye.ogg");
			Owner.Enabled = false;
		}
	}
}
