/*
 * Runs the level's story as reactions to three GameMap events: DialogClosed, InvertoryItemClick
 * and PostCreated. DialogClosed is a chain keyed by the name of the dialog or puzzle that just
 * closed. Closing one line of a conversation opens the next, and closing the last one enables a
 * new item set, adds notes under a letter prefix and may open a GUI. That GUI's completion name
 * comes back through the same method. The entity scripts start these chains with SayNPC and finish
 * them through Status and cursor checks, so dialog names, note keys and item lists here must match
 * theirs.
 */
using System;
using Engine;
using Engine.Renderer;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.Utils;
using Engine.FileSystem;
using GameEntities;
using GameCommon;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem.LogicSystemScripts;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class map : LogicEntityObject
	{
		GameMap __ownerEntity;

		public map( GameMap ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			// Each handler forwards only while LogicSystemManager.Instance is non-null, and drops
			// the entity argument because Owner is already the GameMap.
			ownerEntity.DialogClosed += delegate( GameMap __entity, String name )
			{
				if( LogicSystemManager.Instance != null )
					DialogClosed( name );
			};

			ownerEntity.InvertoryItemClick += delegate( GameMap __entity, String name )
			{
				if( LogicSystemManager.Instance != null )
					InvertoryItemClick( name );
			};

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};
		}

		public GameMap Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Names are compared exactly and in order, and a name with no branch does nothing. The
		/// same name arriving twice runs its branch twice, including StepProgress.
		/// </summary>
		public void DialogClosed( string name )
		{
			// alien1a_me, alien1b, alien1b_me and alien1c form one conversation: each branch opens
			// the dialog whose closing triggers the next branch.
			if ( name == "alien1a_me" ) {
						util.SayNPC("alien","alien1b");
					}
			else if ( name == "alien1b" ) {


						util.Say("alien1b_me");
					}
			else if ( name == "alien1b_me" ) {


						util.SayNPC("alien","alien1c");
					}
			else if ( name == "alien1c" ) {

						util.StepProgress();
						util.Exec("PuzzleTemplate DialogAlienNews.gui");
						// The trailing "alienpaper" field is the name InvertoryItemClick checks,
						// so clicking this item reopens DialogAlienNews.gui.
						GameMap.Instance.AddScreenMessage("inv_add:gazeta.png, 19, 628,alienpaper");
						util.AddSmallNote("a1","mask_alien");
						util.AddSmallNote("a2","\n");

						// This list must equal mister_items.collectedList, which decides when all
						// nine pieces are gathered.
						string[] collectedList={"l12_Ysi_0","l12_Shtani_0","l12_Shlapa_0","l12_Sapogi_0","l12_Rybashka_0","l12_Pidjachek_0","l12_Parik_0","l12_Ochki_0","l12_Galstyk_0"};
                        util.EnableItemsToCollected( collectedList );
						// Each found item gets a black note keyed "a3_" plus its TextUserData, the
						// same key mister_items strikes out on collection. Names that are missing
						// or not HOCollected get no note.
						foreach (string collectedObject in collectedList){
								HOCollected collectedItem = Entities.Instance.GetByName(collectedObject) as HOCollected;
								if( collectedItem != null ) 
									util.AddSmallBlackNote("a3_"+collectedItem.TextUserData, collectedItem.TextUserData,1);
							}
						util.AvatarHelp("find_mister_items");
			}
             else if (name == "MisterPuzzleComplete") {


						// RemoveNotes("a3") clears the "a3_" notes added above. Alien1 goes to
						// status 2, and Alien2, the entity alien2.cs later hides, is enabled.
						util.StepProgress();
						util.StrikeoutNote("a1");
						util.RemoveNotes("a3");
						util.ObjectSetStatus("Alien1", 2);
						util.ObjectDisable("Alien1");
						util.ObjectHide("Alien1");
						util.ObjectShow("l12_Ufo-MISTER_0");
						util.ObjectEnable("Alien2");
						GameMap.Instance.AddScreenMessage("inv_remove:mister_items.png");
						util.AvatarHelp("speak_alien");
			}
            else if (name == "alien2a"){
	

						// Reached when the dialog started by alien2 closes. The list and the b3
						// key must match dama_items, in the same easy or normal variant.
						util.StepProgress();
						string[] collectedList = {"l12_Bysi_0","l12_Dress_0","l12_Kolco_0","l12_Lif_0","l12_Mishka_0","l12_Pomada_0","l12_Pydra_0","l12_Rascheska_0","l12_Sumka_0","l12_Tyfli_0"};
						util.EnableItemsToCollected(collectedList);
						util.AvatarHelp("find_dama_items");
						util.AddSmallNote("b1","mask_alien");
						util.AddSmallNote("b2","\n");
						if (GameMap.Instance.EasyMode)
							util.AddSmallNoteEasyMode("b3","women_things",collectedList);
						else
							util.AddSmallNote("b3","women_things",collectedList);

			}
            else if (name == "alien3a"){
	

						util.StepProgress();
						// The "chertej" field is what InvertoryItemClick matches to reopen
						// DialogRobot.gui. robot_items removes this item once all six parts are
						// collected.
						GameMap.Instance.AddScreenMessage("inv_add:chertej.png, 32, 642,chertej");
						util.Exec("PuzzleTemplate DialogRobot.gui");
						string[] collectedList = {"l12_Robot-1_0","l12_Robot-2_0","l12_Robot-3_0","l12_Robot-4_0","l12_Robot-5_0","l12_Robot-6_0"};
						util.EnableItemsToCollected(collectedList);
						util.AvatarHelp("find_robot_items");
						util.AddSmallNote("c1","mask_alien");
						util.AddSmallNote("c2","\n");
						if (GameMap.Instance.EasyMode)
							util.AddSmallNoteEasyMode("c3","robot_things",collectedList);
						else
							util.AddSmallNote("c3","robot_things",collectedList);

			}
            else if (name == "alien4a"){
	

						// Reached when the dialog started by alien_robot closes; alien_robot also
						// opens this puzzle on later clicks.
						util.StepProgress();
						util.Exec("FifteenPuzzle FifteenProvodkaPuzzle.gui");
			}
            else if (name == "FifteenPuzzleComplete"){
	

						// Disables the UFO robot that alien3 showed and enabled, and enables
						// Alien4 so alien4's dialog can start.
						util.StepProgress();
						util.ObjectDisable("l12_Ufo-Robot_0");
						util.ObjectEnable("Alien4");
						util.AvatarHelp("speak_alien");
						util.StrikeoutNote("c4");
			}
            else if (name == "alien5a"){
	

						// d3 is the note stone_big.Click strikes out. KeyKosmoletPuzzleComplete
						// later removes d3, d4 and d5.
						util.StepProgress();
						util.ObjectEnable("l12_Stone_0");
						util.AddSmallNote("d1","hide_alien");
						util.AddSmallNote("d2","\n");
						util.AddSmallBlackNote("d3","stone",1);
			}
            else if (name == "KeyKosmoletPuzzleComplete"){


						util.RemoveNote("d3");
						util.RemoveNote("d4");
						util.RemoveNote("d5");
						util.AvatarHelp("speak_alien");
						GameMap.Instance.AddScreenMessage("inv_remove:key2.png");
						// mult runs the designer-defined method named "mult" on the map logic
						// class.
						mult();
			}
            else if (name == "alien6a_me") {

						util.SayNPC("alien","alien6b");

			}
             else if (name == "alien6b"){
						util.StepProgress();
						// Enables the portal and the dynamite. DinamitPuzzleComplete then sets the
						// portal's status to 1, the value the three instrument branches start
						// from.
						util.ObjectEnable("l12_Portal01_0");
						util.ObjectEnable("l12_Dinamit_0");
						util.AvatarHelp("remove_dinamit");
						util.AddSmallNote("e1","remove_dinamit");
						util.AddSmallNote("e2","\n");
			}
            else if (name == "DinamitPuzzleComplete"){
		

						util.StepProgress();
						util.ObjectSetStatus("l12_Portal01_0", 1 );
						util.ObjectDisable("l12_Portal01_0");

						util.ObjectEnable("l12_Ufo-MISTER_0");
						util.ObjectDisable("l12_Dinamit_0");
						util.ObjectHide("l12_Dinamit_0");
						util.AvatarHelp("speak_alien");
						util.ObjectShow("Question_Alien1");
						util.StrikeoutNote("e1");

			}
            else if (name == "alien7a_me") {

						util.SayNPC("alien","alien7b");

			}
             else if (name == "alien7b"){
		

						util.StepProgress();
						// The portal is enabled alongside the three instruments, and notes f3 to
						// f5 are one black note per instrument.
						string[] collectedList = {"l12_Balalaika_0","l12_Dydka_0","l12_Piano_0","l12_Portal01_0"};
						util.EnableItemsToCollected(collectedList);
						util.AvatarHelp("find_music");
						util.AddSmallNote("f1","activate_portal");
						util.AddSmallNote("f2","\n");
						util.AddSmallBlackNote("f3","truba",1);
						util.AddSmallBlackNote("f4","piano",1);
						util.AddSmallBlackNote("f5","balalaika",1);
			}
            else if (name == "PianoPuzzleComplete"){
	
						// The three instrument branches differ only in the item removed, so
						// completion order does not matter. Each passes 1 to ObjectChangeStatus on
						// the portal, and only a branch that then reads status 4 sets Idle and
						// strikes f1. Starting from the 1 set on DinamitPuzzleComplete, if each
						// call adds its argument, the third completion reads 4.
						util.StepProgress();
						GameMap.Instance.AddScreenMessage("inv_remove:piano.png");
						util.ObjectChangeStatus("l12_Portal01_0",1);
						if (util.ObjectGetStatus("l12_Portal01_0") == 4){
							util.ObjectSetAnimation("l12_Portal01_0", "Idle");
							util.AvatarHelp("enter_portal");
							util.StrikeoutNote("f1");
						}		
			}
            else if (name == "TrubaPuzzleComplete"){
	

						util.StepProgress();
						GameMap.Instance.AddScreenMessage("inv_remove:tryba2.png");
						util.ObjectChangeStatus("l12_Portal01_0",1);
						if (util.ObjectGetStatus("l12_Portal01_0") == 4){
							util.ObjectSetAnimation("l12_Portal01_0", "Idle");
							util.AvatarHelp("enter_portal");
							util.StrikeoutNote("f1");
						}				
			}
            else if (name == "BalalaikaPuzzleComplete"){
			

						util.StepProgress();
						GameMap.Instance.AddScreenMessage("inv_remove:balalaika.png");
						util.ObjectChangeStatus("l12_Portal01_0",1);
						if (util.ObjectGetStatus("l12_Portal01_0") == 4){
							util.ObjectSetAnimation("l12_Portal01_0", "Idle");
							util.AvatarHelp("enter_portal");
							util.StrikeoutNote("f1");
						}				
			}
            else if (name == "android1a") {

						// android1a leads to the player's reply android1a_me, then to android1b,
						// whose closing enables the eight lamps.
						util.Say("Surprise","android1a_me");
			}
             else if (name == "android1a_me") {

		
						util.SayNPC("android","android1b");
			}
             else if (name == "android1b"){
	

						util.StepProgress();
						string[] collectedList = {"l12_Lamp01_0","l12_Lamp02_0","l12_Lamp03_0","l12_Lamp04_0","l12_Lamp05_0","l12_Lamp06_0","l12_Lamp07_0","l12_Lamp08_0"};
						util.EnableItemsToCollected(collectedList);
						util.AvatarHelp("find_lamps");	
						util.AddSmallNote("g1","repair_android");
						util.AddSmallNote("g2","\n");
						if (GameMap.Instance.EasyMode)
							util.AddSmallNoteEasyMode("g3","lamp",collectedList);
						else
							util.AddSmallNote("g3","lamp",collectedList);
			}
            else if (name == "LampPuzzleComplete"){
	

						util.StepProgress();
						GameMap.Instance.AddScreenMessage("inv_remove:lamps.png");
						util.ObjectDisable("l12_Android-2_0");
						util.ObjectHide("l12_Android-2_0");
						util.ObjectShow("Dancer_Dest");
						util.ObjectEnable("Dancer_Src");
						util.AvatarHelp("speak_android");
						util.StrikeoutNote("g1");
						util.RemoveNote("g3");

			}
            else if (name == "android2a_me") {
		

						util.SayNPC("android","android2b");	
			}
             else if (name == "android2b"){

						util.StepProgress();
						util.ObjectEnable("Dancer_Dest");
						util.ObjectShow("Question_Dancer_Dest");
						util.AvatarHelp("calibrate_android");
						util.AddSmallNote("h1","calibrate_android");
						util.AddSmallNote("h2","\n");
						util.ObjectSetAnimation("Dancer_Dest", "Idle");

			}
            else if (name == "RobotPuzzle"){
		

						// RobotPuzzle only switches the camera and enables Dancer_Dest; progress
						// is counted only in RobotPuzzleComplete.
						GameMap.Instance.AddScreenMessage("setCamera:Camera2") ;
						util.ObjectEnable("Dancer_Dest");
				
			}
            else if (name == "RobotPuzzleComplete"){

						util.StepProgress();
						// Gives the two dancers fixed statuses, then repeats the camera switch and
						// the question marker from the RobotPuzzle set-up.
						util.ObjectSetStatus("Dancer_Src", 20);
						util.ObjectSetStatus("Dancer_Dest", 5);
						util.AvatarHelp("speak_android");
						util.StrikeoutNote("h1");
						GameMap.Instance.AddScreenMessage("setCamera:Camera2") ;
						util.ObjectShow("Question_Dancer_Dest");
						util.ObjectEnable("Dancer_Dest");
			} 
            else if (name == "android3a_me") {

						util.SayNPC("android","android3b");	

			}
             else if (name == "android3b"){		
						util.StepProgress();
						string[] collectedList = {"l12_CD-01_0","l12_CD-02_0","l12_CD-03_0","l12_CD-04_0","l12_CD-05_0","l12_CD-06_0","l12_CD-07_0"};
						util.EnableItemsToCollected(collectedList);
						util.AvatarHelp("find_cd");
						util.ObjectHide("Question_Dancer_Dest");
						util.AddSmallNote("i1","install_system");
						util.AddSmallNote("i2","\n");
						if (GameMap.Instance.EasyMode)
							util.AddSmallNoteEasyMode("i3","cd",collectedList);
						else
							util.AddSmallNote("i3","cd",collectedList);
			}
            else if (name == "RobotCodePuzzleComplete"){
		

						util.StepProgress();
						util.ObjectSetStatus("Dancer_Dest", 7);
						util.ObjectDisable("Dancer_Dest");
						
						GameMap.Instance.AddScreenMessage("inv_remove:cd.png");
						// Opens android4a; when it closes, the android4a branch below executes
						// LevelFinished, ending the chain.
						util.SayNPC("android","android4a");
						util.AvatarHelp("enter_portal");
						util.StrikeoutNote("i1");
						util.RemoveNote("i3");

			}
            else if (name == "android4a"){

						util.Exec("LevelFinished");

            }
           
   }


		/// <summary>
		/// Each tag is the trailing field of an inv_add message from DialogClosed, and clicking
		/// that inventory item reopens its GUI. Both checks are plain ifs, and other names are
		/// ignored.
		/// </summary>
		public void InvertoryItemClick( string name ) 
		{



			if (name=="alienpaper"){
				util.Exec("PuzzleTemplate DialogAlienNews.gui");
			}
			if (name=="chertej"){
				util.Exec("PuzzleTemplate DialogRobot.gui");
			}
                      
				
		}

		public void PostCreated( bool loaded )
		{

			// In World serialization mode the method returns before adding header notes "0" and
			// "00", so they are added only in other modes.
			if( EntitySystemWorld.Instance.SerializationMode == Engine.EntitySystem.SerializationModes.World )
    		        return;

			GameMap.Instance.AddNote("0",LanguageManager.Instance.Translate("UI", "Find:"),util.BigSize,util.Black);
			GameMap.Instance.AddNote("00",LanguageManager.Instance.Translate("UI", "Line"),util.SmallSize,util.Black);  

		}

		public void mult()
		{
			// Finds the logic class "map" and its method "mult" by name. The method must be a
			// LogicDesignerMethod or the cast throws. It runs with this script as the instance and
			// no arguments.
			LogicClass logic =LogicSystemManager.Instance.MapClassManager.GetByName("map");
			LogicDesignerMethod m = (LogicDesignerMethod)logic.GetMethodByName("mult");
         		m.Execute(this, new object[0]);
		}

	
		public void startZvezdolet()
		{
						// Puts the ship in status 2, disables it and starts two particle effects
						// on it, moves l12_Stone_0 along its path with TrackDirection, and then
						// switches the looping sound.
						util.ObjectSetStatus("l12_Kosmolet_0",2);
						util.ObjectDisable("l12_Kosmolet_0");
						util.ObjectShowParticles("l12_Kosmolet_0", "Fire1" ) ;
						util.ObjectShowParticles("l12_Kosmolet_0", "Fire2" ) ;
						util.ObjectSetMoveOnPath("l12_Stone_0", MoveTypes.TrackDirection);
						startEngineSound();
		}

		public void startEngineSound()
		{
						// If no entity named StaticSound exists or it is another type, the as-cast
						// gives null and the sound is left unchanged.
						StaticSound staticSound = Entities.Instance.GetByName( "StaticSound" ) as StaticSound;
				                if( staticSound != null )
						      staticSound.SoundName = "HO/Sounds/cosmos_battleship_loop_working.ogg";
		}
	}
}
