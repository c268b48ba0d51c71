using Engine;
using Engine.EntitySystem.LogicSystem;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.Utils;
using Engine.UISystem;
using Engine.PhysicsSystem;
using Engine.SoundSystem;
using Engine.ScriptSystem;
using GameEntities;

#if !DEPLOY
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine.FileSystem;



namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class door1 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public door1( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null ) Click();
			};
		}
		public new GameEntities.HOCollected Owner { get { return __ownerEntity; } }


		public void Click()
		{
			GameMap.Instance.ShowWindow("Zamok");
		}
	}
}
#endif
