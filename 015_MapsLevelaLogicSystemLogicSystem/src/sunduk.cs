/*
 * Passes every click on the owner to util.Exec with the name "SundukPuzzle", while a
 * LogicSystemManager instance exists. There is no Enabled or cursor check, so each repeated click
 * calls Exec again. The owner's own state is never changed here.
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
	public class sunduk : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public sunduk(GameEntities.HOCollected ownerEntity) : base(ownerEntity)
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
			util.Exec("SundukPuzzle");
		}
	}
}
