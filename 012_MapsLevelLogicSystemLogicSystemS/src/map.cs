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
using GameCommon;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class map : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.GameMap __ownerEntity;

		public map( GameEntities.GameMap ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.DialogClosed += delegate( GameEntities.GameMap __entity, string name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null ) DialogClosed( name );
			};
			ownerEntity.InvertoryItemClick += delegate( GameEntities.GameMap __entity, string name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null ) InvertoryItemClick( name );
			};
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null ) PostCreated( loaded );
			};
			ownerEntity.Skip += delegate( GameEntities.GameMap __entity, string a_name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null ) Skip( a_name );
			};
		}
		public new GameEntities.GameMap Owner { get { return __ownerEntity; } }


		public void DialogClosed( string name )
		{
			if (name == "king1a_me")
			{
				LevelScriptHelpers.SayNPC("king","king1b");
			}
			else if (name == "king1b")
			{
				LevelScriptHelpers.Say("Scare","king1b_me");
			}
			else if (name== "king1b_me")
			{
				LevelScriptHelpers.SayNPC("king","king1c");
			}
			else if( name == "king1c" )
			{
				LevelScriptHelpers.StepProgress();
				
				string[] hos = new string[] {"l5ufo-01_0", "l5ufo-02_0", "l5ufo-03_0", "l5ufo-04_0", "l5ufo-05_0", "l5ufo-06_0", "l5ufo-07_0", "l5ufo-08_0"};
				LevelScriptHelpers.EnableItemsToCollected(hos);
				
				LevelScriptHelpers.AvatarHelp("collect_ufo");
				LevelScriptHelpers.AddSmallNote("a0", "repair_ufo");
				LevelScriptHelpers.AddSmallNote("a1", "\n");
				if (GameMap.Instance.EasyMode)
				{
					LevelScriptHelpers.AddSmallNoteEasyMode("a5", "splinter", hos);				
				}
				else
				{
					LevelScriptHelpers.AddSmallNote("a5", "splinter", hos);
				}
			}

			if( name == "FifteenPuzzleComplete" )
			{
				LevelScriptHelpers.StepProgress();
				GameMap.Instance.AddScreenMessage("inv_remove:oblomki.png");
				
				LevelScriptHelpers.ObjectEnable("King_0");
				LevelScriptHelpers.ObjectDisable("l5UFO_0");
				LevelScriptHelpers.AvatarHelp("speak_king");
				
				LevelScriptHelpers.StrikeoutNote("a0");
				LevelScriptHelpers.StrikeoutNote("a7");				
				
				LevelScriptHelpers.RemoveNote("a1");
				LevelScriptHelpers.RemoveNote("a5");
				LevelScriptHelpers.RemoveNote("a6");
				LevelScriptHelpers.RemoveNote("a7");
				
			}

			if (name== "king2a_me")
			{
				LevelScriptHelpers.SayNPC("king","king2b");
			}
			else if (name== "king2b")
			{
				LevelScriptHelpers.ObjectEnable("l5Kamin_0");
				
				LevelScriptHelpers.AddSmallNote("b0", "\n");
				LevelScriptHelpers.AddSmallNote("b1", "find_door");
				LevelScriptHelpers.AddSmallNote("b2", "\n");
				LevelScriptHelpers.AddSmallBlackNote("b5", "kamin");
				
				LevelScriptHelpers.StepProgress();
			}
			
			if( name == "ZamokPuzzleComplete" )
			{
				LevelScriptHelpers.ObjectEnable("Skelet_0");
				LevelScriptHelpers.ObjectDisable("l5door-1_0");
				
				GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_Right");
				
				LevelScriptHelpers.AvatarHelp("speak_skeleton");
				
				LevelScriptHelpers.StrikeoutNote("b1");
				LevelScriptHelpers.StrikeoutNote("b6");
				
				LevelScriptHelpers.RemoveNotes("a");
				LevelScriptHelpers.RemoveNotes("b");
				
				cameraFly();
				LevelScriptHelpers.StepProgress();				
			}		
				
			if (name== "skelet1a_me")
			{
				LevelScriptHelpers.SayNPC("skelet","skelet1b");
			}
			else if (name== "skelet1b")
			{
				LevelScriptHelpers.Say("skelet1b_me");
			}
			else if (name== "skelet1b_me")
			{
				LevelScriptHelpers.SayNPC("skelet","skelet1c");
			}
			else if (name == "skelet1c")
			{
				string[] hos = new string[] {"l5Book-ufo-01_0", "l5Book-ufo-02_0", "l5Book-ufo-03_0", "l5Book-ufo-04_0", "l5Book-ufo-05_0", "l5Book-ufo-06_0", "l5Book-ufo-07_0", "l5Book-ufo-08_0", "l5Book-ufo-09_0", "l5Book-ufo-10_0"};
				LevelScriptHelpers.EnableItemsToCollected(hos);
			
				LevelScriptHelpers.AddSmallNote("c1", "find_books");
				LevelScriptHelpers.AddSmallNote("c2", "\n");
				if (GameMap.Instance.EasyMode)
				{
					LevelScriptHelpers.AddSmallNoteEasyMode("c5", "green_book", hos);				
				}
				else
				{
					LevelScriptHelpers.AddSmallNote("c5", "green_book", hos);
				}
				LevelScriptHelpers.StepProgress();
			}
			
			if( name == "DialogForUFOComplete" || name == "DialogForUFO" )
			{
				GameMap.Instance.AddScreenMessage("inv_remove:books.png");
				
				LevelScriptHelpers.ObjectEnable("Skelet_0");
				LevelScriptHelpers.AvatarHelp("speak_skeleton");
				LevelScriptHelpers.StepProgress();
			}

			if (name== "skelet2a_me")
			{
				LevelScriptHelpers.SayNPC("skelet","skelet2b");
			}
			else if (name== "skelet2b")
			{
				LevelScriptHelpers.ObjectEnable("l5Neft_0");
				LevelScriptHelpers.ObjectEnable("smallCannon");
				LevelScriptHelpers.ObjectSetStatus("l5Globus2_0", 1);
				
				LevelScriptHelpers.ObjectShowParticles("l5Neft_0", "Shine");

				LevelScriptHelpers.AddSmallBlackNote("c6", "neft_book", 1);
				
				GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_Cannon, 1");
				LevelScriptHelpers.Exec("Skip globus");
				LevelScriptHelpers.StepProgress();
			}
			
			if( name == "DialogNeftComplete" || name == "DialogNeft" )
			{
				GameMap.Instance.AddScreenMessage("inv_remove:neft.png");
				LevelScriptHelpers.ObjectEnable("Skelet_0");
				LevelScriptHelpers.AvatarHelp("speak_skeleton");
				LevelScriptHelpers.StepProgress();
			}
			
			if (name== "skelet3a_me")
			{
				LevelScriptHelpers.SayNPC("skelet","skelet3b");
			}
			else if (name== "skelet3b")
			{
				LevelScriptHelpers.ObjectEnable("l5Key_0");
				LevelScriptHelpers.ObjectEnable("smallCannon");
				
				LevelScriptHelpers.ObjectShowParticles("l5Key_0", "Shine");

				LevelScriptHelpers.AddSmallBlackNote("c7", "skaf_book", 1);
				LevelScriptHelpers.AddSmallBlackNote("c8", "key", 1);
				
				LevelScriptHelpers.ObjectSetStatus("PolkaSvechi_0", 1);
				LevelScriptHelpers.ObjectSetStatus("Lustra_0", 2);
				
				GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_Cannon, 1");
				LevelScriptHelpers.Exec("Skip key");
				LevelScriptHelpers.StepProgress();
			}
			
			if( name == "DialogSkafandrComplete" || name == "DialogSkafandr" )
			{
				GameMap.Instance.AddScreenMessage("inv_remove:kosmo-book.png");
				LevelScriptHelpers.ObjectEnable("Skelet_0");
				LevelScriptHelpers.AvatarHelp("speak_skeleton");
				LevelScriptHelpers.StepProgress();
			}
			
			if (name== "skelet4a_me")
			{
				LevelScriptHelpers.SayNPC("skelet","skelet4b");
			}
			else if (name== "skelet4b")
			{
				LevelScriptHelpers.ObjectEnable("Cat_0");
				LevelScriptHelpers.ObjectSetStatus("l5Svechi_a_0", 1);
				LevelScriptHelpers.ObjectEnable("smallCannon");
				
				LevelScriptHelpers.AddSmallBlackNote("c91", "o2book", 1);

				GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_Cannon, 1");
				LevelScriptHelpers.Exec("Skip svechi");
				LevelScriptHelpers.StepProgress();
			}
			
			if( name == "DialogOxygeneComplete" || name == "DialogOxygene" )
			{
				GameMap.Instance.AddScreenMessage("inv_remove:kislorod.png");
				LevelScriptHelpers.ObjectEnable("Skelet_0");
				LevelScriptHelpers.AvatarHelp("speak_skeleton");
				LevelScriptHelpers.StepProgress();
			}
			
			if (name== "skelet5a_me")
			{
				LevelScriptHelpers.SayNPC("skelet","skelet5b");
			}
			else if (name== "skelet5b")
			{
				LevelScriptHelpers.AddSmallBlackNote("c95", "yellow_book", 1);
				LevelScriptHelpers.ObjectEnable("l5yellow_0");
				LevelScriptHelpers.StepProgress();
			}
			
			if( name == "DialogPiratesComplete" || name == "DialogPirates" )
			{
				GameMap.Instance.AddScreenMessage("inv_remove:yellow-book.png");
				GameMap.Instance.AddScreenMessage("inv_remove:stranichki.png");
				LevelScriptHelpers.ObjectEnable("Skelet_0");
				LevelScriptHelpers.AvatarHelp("speak_skeleton");
				LevelScriptHelpers.StepProgress();
			}
			
			if (name== "skelet6a_me")
			{
				LevelScriptHelpers.SayNPC("skelet","skelet6b");
			}
			else if (name== "skelet6b")
			{
				LevelScriptHelpers.ObjectEnable("l5seif1_0");
				LevelScriptHelpers.AddSmallBlackNote("c961", "last_book", 1);
				LevelScriptHelpers.AddSmallBlackNote("c97", "seif", 1);
				LevelScriptHelpers.StepProgress();
			}
			
			if (name == "VesiPuzzleComplete")
			{
				GameMap.Instance.AddScreenMessage("inv_remove:giri.png");
				
				HOCollected seifDoor = (Entities.Instance.GetByName("l5seif1_0") as HOCollected);
				if (seifDoor != null)
				{
					seifDoor.MoveOnPath = MoveTypes.OneTime;
					seifDoor.AddTimer();
				}
				HOCollected box = (Entities.Instance.GetByName("l5Box02_0") as HOCollected);
				if (box != null)
				{
					box.MoveOnPath = MoveTypes.OneTime;
					box.AddTimer();
				}
				
				LevelScriptHelpers.ObjectDisable("l5seif1_0");
				
				LevelScriptHelpers.AvatarHelp("open_chemodan");
				LevelScriptHelpers.AddSmallBlackNote("c99", "chemodan", 1);
				LevelScriptHelpers.StepProgress();
			}
			
			if( name == "ChemodanPuzzleComplete" )
			{
				LevelScriptHelpers.AvatarHelp("read_kompas_book");
				LevelScriptHelpers.StrikeoutNote("c99");
				LevelScriptHelpers.ObjectDisable("l5Box02_0");
				
				GameMap.Instance.AddScreenMessage("inv_add:map-book.png, 33, 639,dragons");
				LevelScriptHelpers.StepProgress();
			}
			
			if( name == "DialogDragonsComplete" || name == "DialogDragons" )
			{
				GameMap.Instance.AddScreenMessage("inv_remove:map-book.png");
				LevelScriptHelpers.ObjectEnable("Skelet_0");
				LevelScriptHelpers.AvatarHelp("speak_skeleton");
				
				LevelScriptHelpers.StrikeoutNote("c961");
				LevelScriptHelpers.StrikeoutNote("c1");
				
				LevelScriptHelpers.StepProgress();
			}
			
			if (name == "skelet7a_me")
			{
				LevelScriptHelpers.SayNPC("skelet","skelet7b");
			}
			else if (name == "skelet7b")
			{
				LevelScriptHelpers.ObjectEnable("l5Robot_0");
				LevelScriptHelpers.ObjectShow("l5Robot_0");
				
				LevelScriptHelpers.RemoveNotes("c");
				
				LevelScriptHelpers.AvatarHelp("speak_robot");
				
				// кончился первый курс - вернулись камерой назад
				cameraFlyBack();
				GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_MainCamera, 1");
				
				LevelScriptHelpers.StepProgress();
			}
			
			if (name== "robot1a")
			{
				LevelScriptHelpers.ObjectEnable("King_0");
				LevelScriptHelpers.ObjectSetStatus("King_0", 2);
				
				LevelScriptHelpers.AvatarHelp("speak_king");
				
				LevelScriptHelpers.StepProgress();
			}
			
			if (name== "king3a_me")
			{
				LevelScriptHelpers.SayNPC("king","king3b");
			}
			else if (name== "king3b")
			{
				string[] hos = new string[] {"l5Sword01_0", "l5Sword02_0", "l5Spear01_0", "l5Spear02_0", "l5Spear03_0", "l5Topor01_0", "l5Topor02_0", "l5Topor03_0", "l5Topor04_0"};
				LevelScriptHelpers.EnableItemsToCollected(hos);
			
				GameMap.Instance.AddScreenMessage("pic_add:spear_pic.png, 49, 179");
				GameMap.Instance.AddScreenMessage("counter_add:spear, 24, 193, 3");
				
				GameMap.Instance.AddScreenMessage("pic_add:topor_pic.png, 55, 241");
				GameMap.Instance.AddScreenMessage("counter_add:topor, 24, 252, 4");
				
				GameMap.Instance.AddScreenMessage("pic_add:sword_pic.png, 49, 289");
				GameMap.Instance.AddScreenMessage("counter_add:sword, 24, 311, 2");
				
				LevelScriptHelpers.AvatarHelp("find_weapon");
				LevelScriptHelpers.StepProgress();
			}
			
			
			if (name== "king4a_me")
			{
				LevelScriptHelpers.SayNPC("king","king4b");
			}
			else if (name== "king4b")
			{
				string[] hos = new string[] {"l5Magnit01_0", "l5Magnit02_0", "l5Magnit03_0", "l5Magnit04_0"};
				LevelScriptHelpers.EnableItemsToCollected(hos);
				
				GameMap.Instance.AddScreenMessage("pic_add:magnit_pic.png, 63, 191");
				GameMap.Instance.AddScreenMessage("counter_add:magnit, 24, 193, 4");
				
				LevelScriptHelpers.AvatarHelp("find_magnits");
				LevelScriptHelpers.StepProgress();
			}
			
			
			if (name== "king5a_me")
			{
				LevelScriptHelpers.SayNPC("king","king5b");
			}
			else if (name== "king5b")
			{
				string[] hos = new string[] {"l5Kastrula_0"};
				LevelScriptHelpers.EnableItemsToCollected(hos);				
				
				LevelScriptHelpers.AvatarHelp("find_kastrula");
				
				LevelScriptHelpers.AddSmallNote("d1", "water_robot");
				LevelScriptHelpers.AddSmallNote("d2", "\n");
				LevelScriptHelpers.AddSmallBlackNote("d5", "kastrula");
				
				LevelScriptHelpers.StepProgress();
			}

			if (name== "king6a_me")
			{
				LevelScriptHelpers.SayNPC("king","king6b");
			}
			else if (name== "king6b")
			{
				LevelScriptHelpers.ObjectShow("l5Drova_0");
				LevelScriptHelpers.ObjectEnable("l5Drova_0");
				
				LevelScriptHelpers.AvatarHelp("take_brevno");
				
				LevelScriptHelpers.AddSmallNote("e1", "fire_robot");
				LevelScriptHelpers.AddSmallNote("e2", "\n");
				LevelScriptHelpers.AddSmallBlackNote("e3", "poleno");
				
				LevelScriptHelpers.StepProgress();
			}
			
			
			if (name== "king7a")
			{
				LevelScriptHelpers.Say("king7a_me");
				return;
			}
			
			if (name== "king7a_me")
			{
				LevelScriptHelpers.SayNPC("king","king7b");
				return;
			}
			
			if (name== "king7b")
			{
				LevelScriptHelpers.Exec("LevelFinished");
				return;
			}
		}

		public void InvertoryItemClick( string name )
		{
			if( name == "read_books" ) LevelScriptHelpers.Exec("PuzzleTemplate DialogForUFO.gui");
			else if( name == "neft" ) LevelScriptHelpers.Exec("PuzzleTemplate DialogNeft.gui");
			else if( name == "kosmo" ) LevelScriptHelpers.Exec("PuzzleTemplate DialogSkafandr.gui");
			else if( name == "pirates" ) LevelScriptHelpers.Say("no_pages");
			else if( name == "stranichki" ) LevelScriptHelpers.Exec("PuzzleTemplate DialogPirates.gui");
			else if( name == "dragons" ) LevelScriptHelpers.Exec("PuzzleTemplate DialogDragons.gui");
			else if( name == "oxygene" ) LevelScriptHelpers.Exec("PuzzleTemplate DialogOxygene.gui");
		}

		public void PostCreated( bool loaded )
		{
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World ) return;

			GameMap.Instance.AddNote( "0", Engine.LanguageManager.Instance.Translate( "UI", "Find:" ), LevelScriptHelpers.BigSize, LevelScriptHelpers.Black );
			GameMap.Instance.AddNote( "00", Engine.LanguageManager.Instance.Translate( "UI", "Line" ), LevelScriptHelpers.SmallSize, LevelScriptHelpers.Black );
			GameMap.Instance.AddScreenMessage("inv_add:zelie.png, 20, 643");
		}
		
		public void cameraFly()
		{
			LogicClass lc = LogicSystemManager.Instance.MapClassManager.GetByName("map");
			LogicDesignerMethod method = (LogicDesignerMethod)lc.GetMethodByName("cameraFly");
			method.Execute(this);
		}
		
		public void cameraFlyBack()
		{
			LogicClass lc = LogicSystemManager.Instance.MapClassManager.GetByName("map");
			LogicDesignerMethod method = (LogicDesignerMethod)lc.GetMethodByName("cameraFlyBack");
			method.Execute(this);
		}

		public void Skip(string a_name)
		{
			if (a_name== "globus")
			{
				LevelScriptHelpers.ObjectDoAction("l5Globus2_0");
				LevelScriptHelpers.ObjectDisable("smallCannon");
				
				LevelScriptHelpers.ObjectDisable("l5Globus2_0");
				
				GameMap.Instance.AddScreenMessage("CloseCannonWindow");
			}
			
			if (a_name== "key")
			{
				LevelScriptHelpers.ObjectDoAction("PolkaSvechi_0");
				LevelScriptHelpers.ObjectDoAction("PolkaSvechi_0");
				LevelScriptHelpers.ObjectDoAction("PolkaSvechi_0");
				LevelScriptHelpers.ObjectDisable("smallCannon");
				

				GameMap.Instance.AddScreenMessage("CloseCannonWindow");
			}
			
			
			if (a_name== "svechi")
			{
				LevelScriptHelpers.ObjectDoAction("l5Svechi_a_0");
				LevelScriptHelpers.ObjectDisable("smallCannon");
				
				GameMap.Instance.AddScreenMessage("CloseCannonWindow");
			}
		}

		public void afterFly()
		{
			GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_Right");
		}

		public void afterFlyBack()
		{
			GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_MainCamera");
		}
	}
}
#endif
