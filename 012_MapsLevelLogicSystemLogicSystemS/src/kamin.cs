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
	public class kamin : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public kamin( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null ) Click();
			};
			ownerEntity.TrackFinished += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null ) TrackFinished();
			};
		}
		public new GameEntities.HOCollected Owner { get { return __ownerEntity; } }


		public void Click()
		{
			Owner.MoveOnPath = MoveTypes.OneTime;
			Owner.AddTimer();
			Owner.Enabled = false;
			
			LevelScriptHelpers.StrikeoutNote("b5");
			
			LevelScriptHelpers.AddSmallBlackNote("b6", "door");
			
			LevelScriptHelpers.AvatarHelp("open_door");
			LevelScriptHelpers.StepProgress();
		}

		public void TrackFinished()
		{
			LevelScriptHelpers.ObjectEnable("l5door-1_0");
		}
	}
}
#endif
