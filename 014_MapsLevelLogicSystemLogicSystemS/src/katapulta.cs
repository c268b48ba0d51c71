/*
 * Opens the Katapulta window when the catapult is clicked, but only while it is enabled.
 * CatapultBoxLogic enables the catapult when it attaches a box.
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
	public class katapulta : LogicEntityObject
	{
		private HOKatapulta __ownerEntity;

		public katapulta( HOKatapulta ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
		}

		public new HOKatapulta Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			// Clicks on a disabled catapult do nothing.
			if(Owner.Enabled)
			{
				GameMap.Instance.ShowWindow("Katapulta");
			}
		}
	}
}
