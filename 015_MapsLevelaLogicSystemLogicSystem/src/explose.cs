/*
 * Hides its owner entity three seconds after the owner becomes visible. The constructor hooks the
 * owner's Tick event and forwards it only while a LogicSystemManager instance exists. Tick adds
 * elapsed time to a serialized counter while the owner is visible, then hides the owner and calls
 * RemoveTimer.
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

namespace Maps_Level_a_LogicSystem_LogicSystemScripts
{
	public class explose : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		/// <summary>
		/// Saved with the entity, so elapsed time survives a save and load. It is never reset, so
		/// an owner shown again is hidden on its next tick.
		/// </summary>
		[Engine.EntitySystem.Entity.FieldSerialize]
		public float localTime = 0;

		public explose(GameEntities.HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Tick += delegate(Engine.EntitySystem.Entity __entity)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					Tick();
				};
			};
		}

		public GameEntities.HOCollected Owner { get { return __ownerEntity; } }

		public void Tick()
		{
			if(Owner.Visible)
			{
				localTime += Engine.EntitySystem.Entity.TickDelta;
				if(localTime > 3f)
				{
					Owner.Visible = false;
					Owner.RemoveTimer();
				}
			}
		}
	}
}
