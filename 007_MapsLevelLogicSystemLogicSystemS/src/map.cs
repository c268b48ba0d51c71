/*
 * Drives the level's quest from the GameMap's events, each forwarded only while
 * LogicSystemManager.Instance exists. DialogClosed chains dialog lines by name: closing one line
 * starts the next. The last line of each exchange calls StepProgress, enables the next objects and
 * adds a group of notes (a, b, c, d, e) that later stages strike out or remove. Puzzle completions
 * arrive through the same DialogClosed names. InvertoryItemClick opens puzzles and combines the
 * cat with tools, and Skip replays the cannon hit. Several chains start from lines spoken by the
 * imperator script's Click and DoHit, so both files advance one shared sequence.
 */
using Engine;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.SoundSystem;
using Engine.UISystem;
using Engine.PhysicsSystem;
using Engine.MathEx;
using Engine.Networking;
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class map : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.GameMap __ownerEntity;

		public map( GameEntities.GameMap ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.DialogClosed += delegate( GameEntities.GameMap __entity, string name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					DialogClosed( name );
				}
			};
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					PostCreated( loaded );
				}
			};
			ownerEntity.InvertoryItemClick += delegate( GameEntities.GameMap __entity, string name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					InvertoryItemClick( name );
				}
			};
			ownerEntity.Skip += delegate( GameEntities.GameMap __entity, string a_name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Skip( a_name );
				}
			};
		}

		public GameEntities.GameMap Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		/// <summary>
		/// Matched by exact name against independent if/else-if groups; each group covers one
		/// exchange, and a name found in no group is ignored. Example: imperator1a_me, said by the
		/// imperator Click at Status 0, leads to imperator1b, then imperator1b_me, then
		/// imperator1c, which opens the leaf-collecting stage.
		/// </summary>
		public void DialogClosed( string name )
		{
			if( name == "imperator1a_me" )
			{
				util.SayNPC( "imperator", "imperator1b" );
			}
			else if( name == "imperator1b" )
			{
				util.Say( "Surprise", "imperator1b_me" );
			}
			else if( name == "imperator1b_me" )
			{
				util.SayNPC( "imperator", "imperator1c" );
			}
			else if( name == "imperator1c" )
			{
				util.StepProgress();

				// The same array both makes these objects collectable and is handed to the a3
				// note, so the note is built from exactly the objects made collectable.
				string[] sns = new string[] { "l13_List01_0", "l13_List02_0", "l13_List03_0", "l13_List04_0", "l13_List05_0", "l13_List06_0", "l13_List07_0" };

				util.EnableItemsToCollected( sns );

				util.AddSmallNote( "a1", "find_recept" );
				util.AddSmallNote( "a2", "\n" );

				// EasyMode picks AddSmallNoteEasyMode for the same id, text and objects; the b3
				// note below makes the same choice.
				if( GameEntities.GameMap.Instance.EasyMode )
					util.AddSmallNoteEasyMode( "a3", "obrivok", sns );
				else
					util.AddSmallNote( "a3", "obrivok", sns );

				util.AvatarHelp( "find_piaces" );
			}

			// Named after ListokPuzzle.gui, which InvertoryItemClick opens for listik. The
			// list.png item is spent and Imperator is re-enabled so the Status 1 branch of its
			// Click can run.
			if( name == "ListokPuzzleComplete" )
			{
				util.StepProgress();

				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:list.png" );
				util.ObjectEnable( "Imperator" );

				util.StrikeoutNotes( "a1" );
				util.RemoveNotes( "a3" );

				util.AvatarHelp( "speak_imperator" );
			}

			// imperator2a_me comes from the imperator Click at Status 1.
			if( name == "imperator2a_me" )
			{
				util.SayNPC( "imperator", "imperator2b" );
			}
			else if( name == "imperator2b" )
			{
				util.StepProgress();

				string[] sns = new string[] { "l13_Klaksa01_0", "l13_Klaksa02_0", "l13_Klaksa03_0", "l13_Klaksa04_0", "l13_Klaksa05_0", "l13_Klaksa06_0", "l13_Klaksa07_0", "l13_Klaksa08_0", "l13_Klaksa09_0", "l13_Klaksa10_0" };

				util.EnableItemsToCollected( sns );

				util.AddSmallNote( "b1", "remove_korona" );
				util.AddSmallNote( "b2", "\n" );

				if( GameEntities.GameMap.Instance.EasyMode )
					util.AddSmallNoteEasyMode( "b3", "sliz", sns );
				else
					util.AddSmallNote( "b3", "sliz", sns );

				util.AvatarHelp( "find_sliz" );
			}

			// imperator3a is spoken after Click at Status 2 accepts klaksa.png. Its follow-up
			// enables l13_Pushka01_0 and adds the b4 cannon note.
			if( name == "imperator3a" )
			{
				util.Say( "imperator3a_me" );
			}
			else if( name == "imperator3a_me" )
			{
				util.StepProgress();

				util.ObjectEnable( "l13_Pushka01_0" );

				util.AddSmallBlackNote( "b4", "cannon", 1 );

				util.AvatarHelp( "use_cannon" );
			}

			// CannonWindow enables l13smallCannon, which DoHit and Skip later disable and hide
			// again.
			if( name == "CannonWindow" )
			{
				util.ObjectEnable( "l13smallCannon" );
			}

			// imperator4a_me is said by the imperator DoHit on Head or by Skip("small_cannon"), so
			// both routes continue here.
			if( name == "imperator4a_me" )
			{
				util.SayNPC( "nohead", "imperator4b" );
			}
			else if( name == "imperator4b" )
			{
				util.Say( "imperator4b_me" );
			}
			else if( name == "imperator4b_me" )
			{
				util.SayNPC( "nohead", "imperator4c" );
			}
			else if( name == "imperator4c" )
			{
				util.StepProgress();

				GameEntities.GameMap.Instance.AddScreenMessage( "setCamera:MapCameraCurve_0" );

				string[] sns = new string[] { "l13_Apple1_0", "l13_Apple2_0", "l13_Arbuz_0", "l13_Banan01_0", "l13_Morkovka_0", "l13_Ochki_0", "l13_vinograd_0" };

				util.EnableItemsToCollected( sns );

				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:arbuz.png, 89, 193,1" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:apple.png, 89, 243,2" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:banan.png, 90, 298,1" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:morkov.png, 92, 337,1" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:vinograd.png, 90, 377,1" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:ochki.png, 91, 436,1" );

				util.AvatarHelp( "find_fruits" );
			}

			// Swaps frukti.png for head.png and re-enables Imperator. Its Click at Status 3 takes
			// head.png and answers with imperator5a_me.
			if( name == "GolovaPuzzleComplete" )
			{
				util.StepProgress();

				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:frukti.png" );
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:head.png, 33, 639" );
				util.ObjectEnable( "Imperator" );
				util.ObjectHide( "Question_Imperator" );

				util.AvatarHelp( "give_head" );
			}

			if( name == "imperator5a_me" )
			{
				util.SayNPC( "arbuz", "imperator5b" );
			}
			else if( name == "imperator5b" )
			{
				util.StepProgress();

				util.ObjectEnable( "l13_seif1_0" );

				util.AddSmallNote( "c1", "find_korona" );
				util.AddSmallNote( "c2", "\n" );
				util.AddSmallBlackNote( "c3", "seif", 1 );

				util.AvatarHelp( "open_seif" );
			}


			if( name == "SeifPuzzleComplete" )
			{
				util.StepProgress();

				// The safe is moved along its path before being disabled, and l13_Korona01_0
				// becomes enabled only after that. Click at Status 4 then needs korona.png.
				util.ObjectMoveOnPath( "l13_seif1_0", GameEntities.MoveTypes.Default );
				util.ObjectDisable( "l13_seif1_0" );
				util.ObjectEnable( "l13_Korona01_0" );

				util.StrikeoutNote( "c3" );
				util.AddSmallBlackNote( "c4", "korona", 1 );

				util.AvatarHelp( "take_korona" );
			}
			// imperator6a comes from Click at Status 4, and its final line opens the monster stage
			// with the d notes and l13_lazer_0.
			if( name == "imperator6a" )
			{
				util.Say( "Surprise", "imperator6a_me" );
			}
			else if( name == "imperator6a_me" )
			{
				util.SayNPC( "arbuz", "imperator6b" );
			}
			else if( name == "imperator6b" )
			{
				util.StepProgress();

				util.ObjectEnable( "l13_lazer_0" );

				util.AddSmallNote( "d1", "save_monsters" );
				util.AddSmallNote( "d2", "\n" );
				util.AddSmallBlackNote( "d3", "converter", 1 );

				util.AvatarHelp( "find_converter" );
			}

			// The three monster puzzles form a chain. Pinguin shows Monster-1 and hides Monster-2,
			// Panda shows Monster-3 and hides Monster-1, and Princess hides Monster-3 and shows
			// the Princess. The d4 note is re-added with its last argument going from 2 to 1, then
			// struck out and removed.
			if( name == "PinguinPuzzleComplete" )
			{
				util.StepProgress();

				util.ObjectEnable( "l13_Monster-1_0" );
				util.ObjectShow( "Question_Monster1" );

				util.ObjectHide( "l13_Monster-2_0" );
				util.ObjectHide( "Question_Monster2" );

				util.ObjectShow( "l13_Pinguin_0" );

				util.AddSmallBlackNote( "d4", "monster", 2 );
			}

			if( name == "PandaPuzzleComplete" )
			{
				util.StepProgress();

				util.ObjectEnable( "l13_Monster-3_0" );
				util.ObjectShow( "Question_Monster3" );

				util.ObjectHide( "l13_Monster-1_0" );
				util.ObjectHide( "Question_Monster1" );

				util.ObjectShow( "l13_Panda_0" );

				util.AddSmallBlackNote( "d4", "monster", 1 );
			}

			if( name == "PrincessPuzzleComplete" )
			{
				util.StepProgress();

				util.ObjectHide( "l13_Monster-3_0" );
				util.ObjectHide( "Question_Monster3" );

				util.ObjectShow( "Princess" );
				util.ObjectEnable( "Princess" );

				util.StrikeoutNote( "d1" );
				util.StrikeoutNote( "d4" );
				util.RemoveNote( "d3" );
				util.RemoveNote( "d4" );

				util.AvatarHelp( "speak_princess" );
			}
			// The princess exchange enables l13_Cat_0 and opens the e note group.
			if( name == "princess1a_me" )
			{
				util.SayNPC( "princess", "princess1b" );
			}
			else if( name == "princess1b" )
			{
				util.StepProgress();

				util.ObjectEnable( "l13_Cat_0" );

				util.AddSmallNote( "e1", "find_murzik" );
				util.AddSmallNote( "e2", "\n" );
				util.AvatarHelp( "find_murzik" );
			}

			if( name == "AlienFishPuzzleComplete" )
			{
				util.StepProgress();

				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:ydochka.png" );

				// One array drives both disabling and hiding, covering three fish objects and
				// three GeoSphere objects.
				string[] sns = new string[] { "l13_Fish01_0", "l13_Fish02_0", "l13_Fish03_0", "GeoSphere_Fish01", "GeoSphere_Fish02", "GeoSphere_Fish03" };
				util.ObjectsDisable( sns );
				util.ObjectsHide( sns );
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:alienfish.png, 34, 642" );

				util.ObjectEnable( "l13_Cat_0" );

				util.StrikeoutNote( "e4" );

				util.AvatarHelp( "take_murzik" );
			}

			// Hands over the cat as an inventory item whose trailing cat field matches the name
			// InvertoryItemClick checks. There it is combined with bantik.png and karandash.png.
			if( name == "princess2a" )
			{
				util.StepProgress();

				GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:cat.png, 45, 629,cat" );

				util.ObjectEnable( "l13_Babochka_0" );
				util.ObjectEnable( "l13_Cylinder03_0" );

				util.AddSmallBlackNote( "e6", "bantik", 1 );
				util.AddSmallBlackNote( "e7", "karandash", 1 );

				util.AvatarHelp( "find_tools" );
			}

			// princess3b ends the level through the LevelFinished command.
			if( name == "princess3a" )
			{
				util.SayNPC( "princess", "princess3b" );
			}
			else if( name == "princess3b" )
			{
				util.Exec( "LevelFinished" );
			}
		}

		/// <summary>
		/// Returns early when the entity system is serializing in World mode. Otherwise it adds the
		/// translated Find: and Line notes with ids 0 and 00.
		/// </summary>
		public void PostCreated( bool loaded )
		{
			if( Engine.EntitySystem.EntitySystemWorld.Instance.SerializationMode == Engine.EntitySystem.SerializationModes.World )
				return;

			GameEntities.GameMap.Instance.AddNote( "0", Engine.LanguageManager.Instance.Translate( "UI", "Find:" ), util.BigSize, util.Black );
			GameEntities.GameMap.Instance.AddNote( "00", Engine.LanguageManager.Instance.Translate( "UI", "Line" ), util.SmallSize, util.Black );
		}

		/// <summary>
		/// listik and fruits open their puzzles, and the cat items are combined with the cursor
		/// item. Either order works: cat plus bantik gives bantikcat, and cat plus karandash gives
		/// gingercat. Adding the other tool to either one gives bantikgingercat and enables
		/// Princess. Each combination spends both items and calls StepProgress.
		/// </summary>
		public void InvertoryItemClick( string name )
		{
			if( name == "listik" )
			{
				util.Exec( "DoorPuzzle ListokPuzzle.gui" );
			}

			if( name == "fruits" )
			{
				util.Exec( "MisterPuzzle GolovaPuzzle.gui" );
			}

			if( name == "cat" )
			{
				if( GameEntities.GameMap.Instance.IsCursor( "bantik.png" ) )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:cat.png" );
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:bantik.png" );
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:bantikcat.png, 45, 629,bantikcat" );
					util.StepProgress();
				}
				if( GameEntities.GameMap.Instance.IsCursor( "karandash.png" ) )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:cat.png" );
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:karandash.png" );
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:gingercat.png, 43, 627,gingercat" );
					util.StepProgress();
				}
			}

			if( name == "gingercat" )
			{
				if( GameEntities.GameMap.Instance.IsCursor( "bantik.png" ) )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:gingercat.png" );
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:bantik.png" );
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:bantikgingercat.png, 43, 627" );
					util.ObjectEnable( "Princess" );
					util.StepProgress();

					util.AvatarHelp( "give_murzik" );
				}
			}

			if( name == "bantikcat" )
			{
				if( GameEntities.GameMap.Instance.IsCursor( "karandash.png" ) )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:bantikcat.png" );
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:karandash.png" );
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:bantikgingercat.png, 43, 627" );
					util.ObjectEnable( "Princess" );
					util.StepProgress();

					util.AvatarHelp( "give_murzik" );
				}
			}
		}

		/// <summary>
		/// Looks up the designer method fin_mult on the map logic class and executes it with this
		/// instance and an empty argument array. The cast throws if the method found is not a
		/// LogicDesignerMethod.
		/// </summary>
		public void fin_mult()
		{
			LogicClass map = LogicSystemManager.Instance.MapClassManager.GetByName( "map" );
			Engine.EntitySystem.LogicSystem.LogicDesignerMethod method = (Engine.EntitySystem.LogicSystem.LogicDesignerMethod)map.GetMethodByName( "fin_mult" );

			method.Execute( this, new object[ 0 ] );
		}
		/// <summary>
		/// Hides every direct child of the map that is a MapObject and leaves other entities alone,
		/// then hides the HUD and opens TheEnd.gui.
		/// </summary>
		public void hideAll()
		{
			if( Map.Instance.Children != null )
			{
				foreach( Engine.EntitySystem.Entity child in Map.Instance.Children )
				{
					Engine.MapSystem.MapObject mapObject = child as Engine.MapSystem.MapObject;
					if( mapObject != null )
						mapObject.Visible = false;
				}
			}
			
			util.Exec( "HideHUD" );
			util.Exec( "VideoWindow TheEnd.gui" );
		}

		/// <summary>
		/// Only small_cannon is handled. It closes the cannon window, then runs the same steps as a
		/// Head hit in the imperator DoHit, including StepProgress and the imperator4a_me line.
		/// </summary>
		public void Skip( string a_name )
		{
			if( a_name == "small_cannon" )
			{
				GameEntities.GameMap.Instance.AddScreenMessage( "CloseCannonWindow" );

				util.StepProgress();

				util.ObjectDisable( "l13smallCannon" );
				util.ObjectHide( "l13smallCannon" );

				util.ObjectShow( "l13_Pushka01_0" );
				util.ObjectDisable( "l13_Pushka01_0" );

				util.ObjectHideMesh( "Imperator", "ImperatorHead" );

				util.Exec( "Skip hide" );
				util.Say( "Scare", "imperator4a_me" );

				util.StrikeoutNotes( "b1" );
				util.StrikeoutNotes( "b4" );

				util.RemoveNotes( "a" );
				util.RemoveNotes( "b" );
			}
		}
	}
}
