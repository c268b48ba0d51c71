/*
 * Opens the Parus2 window on every click, while a LogicSystemManager instance exists, with no
 * check of Enabled or Status.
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
	public class parus2 : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public parus2( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			// The guard skips Click when no LogicSystemManager instance exists.
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			GameMap.Instance.ShowWindow("Parus2");
		}
	}
}
