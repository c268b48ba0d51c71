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
	public class skelet : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public skelet( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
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
			if (Owner.Status==0)
			{
				LevelScriptHelpers.Say("Scare","skelet1a_me");
				Owner.Status=1;
				
				LevelScriptHelpers.ObjectHide("Question_Skelet_0");
				
				Owner.Enabled = false;
				
				LevelScriptHelpers.AvatarHelp("find_green_books");
			}
			else if (Owner.Status==1)
			{
				LevelScriptHelpers.Say("skelet2a_me");
				Owner.Status=2;
				
				LevelScriptHelpers.ObjectHide("Question_Skelet_0");
				
				Owner.Enabled = false;
				LevelScriptHelpers.AvatarHelp("find_neft_book");
			}
			
			else if (Owner.Status==2)
			{
				LevelScriptHelpers.Say("skelet3a_me");
				Owner.Status=3;
				
				LevelScriptHelpers.ObjectHide("Question_Skelet_0");
				
				Owner.Enabled = false;
				LevelScriptHelpers.AvatarHelp("find_key");
			}
			
			else if (Owner.Status==3)
			{
				LevelScriptHelpers.Say("skelet4a_me");
				Owner.Status=4;
				
				LevelScriptHelpers.ObjectHide("Question_Skelet_0");
				
				Owner.Enabled = false;
				LevelScriptHelpers.AvatarHelp("find_cat");
			}
			
			else if (Owner.Status==4)
			{
				LevelScriptHelpers.Say("skelet5a_me");
				Owner.Status=5;
				
				LevelScriptHelpers.ObjectHide("Question_Skelet_0");
				
				Owner.Enabled = false;
				LevelScriptHelpers.AvatarHelp("find_yellow_book");
			}
			
			else if (Owner.Status==5)
			{
				LevelScriptHelpers.Say("skelet6a_me");
				Owner.Status=6;
				
				LevelScriptHelpers.ObjectHide("Question_Skelet_0");
				
				Owner.Enabled = false;
				LevelScriptHelpers.AvatarHelp("find_safe");
			}
			
			else if (Owner.Status==6)
			{
				LevelScriptHelpers.Say("skelet7a_me");
				Owner.Status=7;
				
				LevelScriptHelpers.ObjectHide("Question_Skelet_0");
				
				Owner.Enabled = false;
			}
		}
	}
}
#endif
