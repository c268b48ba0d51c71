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
	public class ufoSplinter : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public ufoSplinter( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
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
			string[] hos = new string[] {"l5ufo-01_0", "l5ufo-02_0", "l5ufo-03_0", "l5ufo-04_0", "l5ufo-05_0", "l5ufo-06_0", "l5ufo-07_0", "l5ufo-08_0"};
			string[] ufo = new string[] {"l5UFO_0"};
			
			if (GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				LevelScriptHelpers.StepProgress();
			
				LevelScriptHelpers.AddSmallNoteEasyMode("a5", "splinter", hos);

				if (LevelScriptHelpers.IsAllItemsCollectedEasyMode(hos, ufo))
				{
					LevelScriptHelpers.CollectRestObjects(hos, true);
				
					GameMap.Instance.AddScreenMessage("inv_add:oblomki.png, 31, 632");
				
					LevelScriptHelpers.AvatarHelp("repair_ufo");
					LevelScriptHelpers.AddSmallBlackNote("a7", "ufo");
				}
				
			}
			else
			{
				if (Owner.Enabled)
				{
					Owner.ObjectCollected();
					LevelScriptHelpers.StepProgress();
				
					LevelScriptHelpers.AddSmallNote("a5", "splinter", hos);
				
					if (LevelScriptHelpers.IsAllItemsCollected(hos, ufo))
					{
						// все кусочки собраны
					
						GameMap.Instance.AddScreenMessage("inv_add:oblomki.png, 31, 632");
					
						LevelScriptHelpers.AvatarHelp("repair_ufo");
						LevelScriptHelpers.AddSmallBlackNote("a7", "ufo");
					}
				}
			}
		}
	}
}
#endif
