/*
 * Opens the KartinaPuzzle window whenever the owner is clicked; unlike the catapult logic, it does
 * not check Enabled or Status.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.PhysicsSystem;
using Engine.SoundSystem;
using Engine.Renderer;
using Engine.FileSystem;
using GameCommon;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic for the map object type "picture".
	/// </summary>
	public class picture : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public picture(HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			// Click runs only while a LogicSystemManager instance exists.
			ownerEntity.Click += delegate (Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
        {
			GameMap.Instance.ShowWindow("KartinaPuzzle");
		}
	}
}
