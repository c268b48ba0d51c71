/*
 * Drives one of several Pinguin entities. A click while enabled says "find_sposob". Reaching the
 * end of its track collects the entity and advances progress. Sinking below height 1.6 spawns a
 * splash entity. Each of the three owner events is forwarded only while a LogicSystemManager
 * instance exists.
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
	public class pinguin : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public pinguin(GameEntities.HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate(GameEntities.Dynamic __entity)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					Click();
				};
			};
			ownerEntity.TrackFinished += delegate(GameEntities.Dynamic __entity)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					TrackFinished();
				};
			};
			ownerEntity.Tick += delegate(Engine.EntitySystem.Entity __entity)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					Tick();
				};
			};
		}

		public GameEntities.HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
			if(Owner.Enabled)
			{
				util.Say("find_sposob");
			};
		}

		public void TrackFinished()
		{
			// Only these six names get the splash sound. Every owner, listed or not, is still
			// marked collected and counted.
			if((Owner.Name == "Pinguin1_0") 
			|| (Owner.Name == "Pinguin1_7") 
			|| (Owner.Name == "Pinguin1_1") 
			|| (Owner.Name == "Pinguin1_2") 
			|| (Owner.Name == "Pinguin1_3") 
			|| (Owner.Name == "Pinguin1_5"))
			{
				Owner.PlaySound("HO/Sounds/WaterSplash.ogg");
			};
			Owner.Collected = true;
			util.StepProgress();
			util.Level7aTestPinguins();
		}

		public void Tick()
		{
			GameEntities.HOCollected hocollected;
			Engine.MathEx.Vec3 posZ = Owner.Position;
			// Spawns only on the downward crossing. Old Z 1.7 and new Z 1.5 spawn one splash, and
			// the next tick (old Z 1.5) spawns none. A Z of exactly 1.6 on either side counts as
			// no crossing.
			if(posZ.Z < 1.6f)
			{
				if(Owner.OldPosition.Z > 1.6f)
				{
					 hocollected = (GameEntities.HOCollected)Engine.EntitySystem.Entities.Instance.Create("HOWaterSplash", Engine.MapSystem.Map.Instance);
					hocollected.Position = Owner.Position;
					// The logic class is looked up by the name "explose". PostCreate runs only
					// after the position, logic class and timer are set.
					hocollected.LogicClass = Engine.EntitySystem.LogicSystemManager.Instance.MapClassManager.GetByName("explose");
					hocollected.AddTimer();
					hocollected.PostCreate();
				};
			};
		}
	}
}
