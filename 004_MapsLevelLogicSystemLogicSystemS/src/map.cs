/*
 * Scripts one level's story as a chain of dialogs, puzzles and item searches on a GameMap. The
 * constructor forwards the map's PostCreated, DialogClosed, inventory-click and Skip events to the
 * methods of the same name. DialogClosed is the main driver. It matches the name of the dialog or
 * puzzle that just closed and either starts the next dialog line or, at the end of a chain,
 * advances progress, enables scene objects, updates the task notes and sends command strings
 * through AddScreenMessage. The camera methods run designer methods of the "map" logic class, and
 * Skip finishes a minigame that the player skipped.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts {
	using Engine;
	using Engine.EntitySystem;
	using Engine.EntitySystem.LogicSystem;
	using Engine.Renderer;
	using Engine.MapSystem;
	using Engine.FileSystem;
	using Engine.SoundSystem;
	using Engine.Utils;
	using Engine.Platform;
	using Engine.UISystem;
	using Engine.MathEx;
	using Engine.Networking;
	using System.IO;
	using System.IO.Compression;
	using GameCommon;
	using GameCommon.Vehicles;
	using GameEntities;
	using Engine.PhysicsSystem;

	public  class map : LogicEntityObject {

		GameMap __ownerEntity;
		public map( GameMap ownerEntity ) : base( (Entity)ownerEntity ) {
			__ownerEntity = ownerEntity;

			// Each forwarder checks LogicSystemManager.Instance first, so events raised while no
			// logic system exists do nothing.
			ownerEntity.PostCreated += delegate ( Entity __entity, bool loaded ) { if( LogicSystemManager.Instance != null ) { PostCreated( loaded ); } };
			ownerEntity.DialogClosed += delegate ( GameMap __entity, string name ) { if( LogicSystemManager.Instance != null ) { DialogClosed( name ); } };
			ownerEntity.InvertoryItemClick += delegate ( GameMap __entity, string name ) { if( LogicSystemManager.Instance != null ) { InvertoryItemClick( name ); } };
			ownerEntity.Skip += delegate ( GameMap __entity, string a_name ) { if( LogicSystemManager.Instance != null ) { Skip( a_name ); } };
		}

		public new  GameMap Owner { get { return __ownerEntity; } }

		public void PostCreated( bool loaded ) {
			// In World serialization mode the method returns before the header notes "0" and "00"
			// are added.
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World ) { return; }

			GameMap.Instance.AddNote( "0", LanguageManager.Instance.Translate( "UI", "Find:" ), util.BigSize, util.Black );
			GameMap.Instance.AddNote( "00", LanguageManager.Instance.Translate( "UI", "Line" ), util.SmallSize, util.Black );

		}

		public void DialogClosed( string name ) {
			// Each chain alternates speakers. Closing an NPC line plays the player's "_me" reply
			// through Say, and closing a "_me" reply plays the next NPC line through SayNPC, until
			// the last name in the chain runs the step that moves the level on. For example,
			// samurai1a_me leads to samurai1b, then samurai1b_me, then samurai1c.
			if( name == "samurai1a_me" ) { util.SayNPC( "samurai", "samurai1b" ); }
			else if( name == "samurai1b" ) { util.Say( "samurai1b_me" ); }
			else if( name == "samurai1b_me" ) { util.SayNPC( "samurai", "samurai1c" ); }
			else if( name == "samurai1c" ) {
				util.StepProgress();
				util.ObjectEnable( "l10_Lypa_0" );
				// The keys a1 to a3 share the "a" that RemoveNotes is later given when the
				// magnifier puzzle opens and when the samurai2b step is reached.
				util.AddSmallNote( "a1", "who_snatch" );
				util.AddSmallNote( "a2", "\n" );
				util.AddSmallBlackNote( "a3", "find_lupa" );
				util.AvatarHelp( "find_lupa" );
			}
			// When LypaPuzzle closes without completing, the a1/a2 notes come back.
			// InvertoryItemClick removed them with RemoveNotes("a") when the puzzle was opened.
			if( name == "LypaPuzzle" ) {
				util.AddSmallNote( "a1", "who_snatch" );
				util.AddSmallNote( "a2", "\n" );
			}
			if( name == "LypaPuzzleComplete" ) {
				util.StepProgress();
				// The inventory commands take a picture file followed by two numbers. The
				// magnifier picture is removed once its puzzle is solved.
				GameMap.Instance.AddScreenMessage( "inv_add:ninjas_inv.png, 27, 672" );
				GameMap.Instance.AddScreenMessage( "inv_remove:lupa.png" );
				
				util.ObjectEnable( "l10_Japan1_0" );
				util.ObjectEnable( "l10_Japan2_0" );
				util.AddSmallNote( "a1", "who_snatch" );
				util.AddSmallNote( "a2", "\n" );
				
				util.ObjectShow( "Question_Samurai_1" );
				util.AvatarHelp( "give_evidence" );
			}

			if( name == "samurai2a" ) { util.Say( "samurai2a_me" ); }
			else if( name == "samurai2a_me" ) { util.SayNPC( "samurai", "samurai2b" ); }
			else if( name == "samurai2b" ) {
				util.StepProgress();
				// The fourth field, firstchertej, is the name InvertoryItemClick later receives
				// when this map picture is clicked.
				GameMap.Instance.AddScreenMessage( "inv_add:map.png, 28, 621,firstchertej" );
				util.RemoveNotes( "a" );
				util.AvatarHelp( "look_draft" );
			}

			if( name == "BalistaPuzzleComplete" ) {
				util.StepProgress();
				GameMap.Instance.AddScreenMessage( "inv_remove:map.png" );
				GameMap.Instance.AddScreenMessage( "inv_remove:balista.png" );

				util.ObjectEnable( "l10_Spear_0" );
				util.ObjectEnable( "l10_verevka_0" );
				util.ObjectShow( "l10_Katapulta_0" );
				// Status 1 is set on the catapult right after it is shown, and the ballista
				// drawing and part pictures leave the inventory.
				util.ObjectSetStatus( "l10_Katapulta_0", 1 );

				// b3 is the made_katapulta note added when the drawing was first opened.
				util.StrikeoutNotes( "b3" );
				util.AddSmallNote( "b5", "go_ninjas" );
				util.AddSmallNote( "b6", "\n" );
				
				util.AddSmallBlackNote( "b7", "spear", 1 );
				util.AddSmallBlackNote( "b9", "rope", 1 );
				
				util.AvatarHelp( "find_spear" );
			}

			if( name == "girl1a_me" ) { util.SayNPC( "girl", "girl1b" ); }
			else if( name == "girl1b" ) {
				util.StepProgress();
				// Closing the NinjasPuzzle window without completing it comes back under the name
				// "NinjasPuzzle" and enables the three Gerl objects.
				GameMap.Instance.ShowWindow( "NinjasPuzzle" );
				util.AvatarHelp( "find_ninjas" );
			}

			if( name == "NinjasPuzzle" ) {
				util.ObjectEnable( "l10_Gerl_0" );
				util.ObjectEnable( "l10_Gerl-2_0" );
				util.ObjectEnable( "l10_Gerl-3_0" );
			}
			if( name == "NinjasPuzzleComplete" ) {
				util.StepProgress();
				util.ObjectEnable( "l10_Ninja_0" );
				util.ObjectShow( "l10_Ninja_0" );
				util.ObjectShow( "Question_Ninja_0" );
				util.AvatarHelp( "speak_ninja" );
			}

			if( name == "ninja1a_me" ) { util.SayNPC( "ninja", "ninja1b" ); }
			else if( name == "ninja1b" ) { util.Say( "Surprise", "ninja1b_me" ); }
			else if( name == "ninja1b_me" ) { util.SayNPC( "ninja", "ninja1c" ); }
			else if( name == "ninja1c" ) {
				util.StepProgress();
				
				// The same eight butterfly names are made collectable and passed to the note. In
				// easy mode the note is built with AddSmallNoteEasyMode instead.
				string[] items = new string[] {
						"l10_Babochka02_0",
						"l10_Babochka03_0",
						"l10_Babochka04_0",
						"l10_Babochka06_0",
						"l10_Babochka07_0",
						"l10_Babochka08_0",
						"l10_Babochka09_0",
						"l10_Babochka10_0"
					};

				util.EnableItemsToCollected( items );
				util.AddSmallNote( "d1", "find_butterflys" );
				util.AddSmallNote( "d2", "\n" );
				if( GameMap.Instance.EasyMode) {
					util.AddSmallNoteEasyMode( "d3", "butterfly", items );
				} else {
					util.AddSmallNote( "d3", "butterfly", items );
				}
				util.AvatarHelp( "find_butterflys" );
			}

			if( name == "ninja2a_me" ) { util.SayNPC( "ninja", "ninja2b" ); }
			else if( name == "ninja2b" ) {

				util.StepProgress();

				string[] items = new string[] {
						"l10_Sword-01a_0",
						"l10_Sword-01b_0",
						"l10_Sword-02a_0",
						"l10_Sword-02b_0",
						"l10_Sword-03a_0",
						"l10_Sword-03b_0",
						"l10_Sword-04a_0",
						"l10_Sword-04b_0",
						"l10_Sword-05a_0",
						"l10_Sword-05b_0"
					};

				util.EnableItemsToCollected( items );
				// Each sword has an "a" and a "b" half. That gives five pictures and five counters
				// of 2, which together cover the ten items enabled above.
				GameMap.Instance.AddScreenMessage( "pic_add:sword01.png, 74, 195" );
				GameMap.Instance.AddScreenMessage( "pic_add:sword02.png, 83, 255" );
				GameMap.Instance.AddScreenMessage( "pic_add:sword03.png, 75, 301" );
				GameMap.Instance.AddScreenMessage( "pic_add:sword04.png, 83, 358" );
				GameMap.Instance.AddScreenMessage( "pic_add:sword05.png, 72, 419" );
				GameMap.Instance.AddScreenMessage( "counter_add:sword1, 24, 210, 2" );
				GameMap.Instance.AddScreenMessage( "counter_add:sword2, 24, 270, 2" );
				GameMap.Instance.AddScreenMessage( "counter_add:sword3, 24, 325, 2" );
				GameMap.Instance.AddScreenMessage( "counter_add:sword4, 24, 380, 2" );
				GameMap.Instance.AddScreenMessage( "counter_add:sword5, 24, 440, 2" );

				util.AvatarHelp( "find_weapons" );
			}

			if( name == "ninja3a_me" ) { util.SayNPC( "ninja", "ninja3b" ); }
			else if( name == "ninja3b" ) { util.Say( "Surprise", "ninja3b_me" ); }
			else if( name == "ninja3b_me" ) { util.SayNPC( "ninja", "ninja3c" ); }
			else if( name == "ninja3c" ) {
				util.StepProgress();
				GameMap.Instance.AddScreenMessage( "pic_add:brevno.png, 79, 211" );
				GameMap.Instance.AddScreenMessage( "pic_add:pila.png, 80, 263" );
				GameMap.Instance.AddScreenMessage( "pic_add:molot.png, 84, 320" );
				if( GameMap.Instance.EasyMode ) {
					// The log counter needs 3 in easy mode and 5 otherwise. The items list below
					// holds five Brevno objects, plus Pila and Box12.
					GameMap.Instance.AddScreenMessage( "counter_add:brevno, 24, 210, 3" );
				} else {
					GameMap.Instance.AddScreenMessage( "counter_add:brevno, 24, 210, 5" );
				}
				GameMap.Instance.AddScreenMessage( "counter_add:pila, 24, 270, 1" );
				GameMap.Instance.AddScreenMessage( "counter_add:molot, 24, 325, 1" );

				string[] items = new string[] {
						"l10_Brevno-01_0",
						"l10_Brevno-02_0",
						"l10_Brevno-03_0",
						"l10_Brevno-04_0",
						"l10_Brevno-05_0",
						"l10_Pila_0",
						"l10_Box12_0"
					};

				util.EnableItemsToCollected( items );

				
				
				util.AvatarHelp( "find_tools" );
			}

			if( name == "samurai3a_me" ) { util.SayNPC( "samurai", "samurai3b" ); }
			else if( name == "samurai3b" ) {
				util.StepProgress();
				// GirlPuzzle is started here, and again by GirlPuzzleReset, so a reset restarts
				// the same puzzle.
				util.Exec( "GirlPuzzle" );
				util.AvatarHelp( "find_wife" );
			}

			if( name == "GirlPuzzleComplete" ) {
				
				util.StepProgress();
				util.ObjectDisable( "l10_Japan1_0" );
				util.ObjectDisable( "l10_Japan2_0" );

				// Both samurai get status 4 after being disabled. The player line samurai4a_me
				// then leads through the chain below to cameraToNinjas.
				util.ObjectSetStatus( "l10_Japan1_0", 4 );
				util.ObjectSetStatus( "l10_Japan2_0", 4 );

				util.Say( "samurai4a_me" );
			}

			if( name == "GirlPuzzleReset" ) { util.Exec( "GirlPuzzle" ); }
			if( name == "samurai4a_me" ) { util.SayNPC( "samurai", "samurai4b" ); }
			else if( name == "samurai4b" ) {
				util.StepProgress();
				cameraToNinjas();
			}


			if( name == "ninja4a_me" ) { util.SayNPC( "ninja", "ninja4b" ); }
			else if( name == "ninja4b" ) {
				util.StepProgress();
				// The command text carries the puzzle kind followed by its GUI file.
				util.Exec( "MozgPuzzle MemoryPuzzle.gui" );
				util.AvatarHelp( "do_butterflys" );
			}

			if( name == "MemoryPuzzleComplete" ) {
				util.StepProgress();
				// The ninja5a line started here, when closed, runs the step below, which moves the
				// camera back to the samurai.
				util.SayNPC( "ninja", "ninja5a" );
				util.ObjectDisable( "l10_Ninja_0" );
			}


			if( name == "ninja5a" ) {
				util.StepProgress();
				cameraToSamurais();
				// The thread picture added here is removed again once samurai5b closes.
				GameMap.Instance.AddScreenMessage( "inv_add:nitki.png, 20, 651" );
			}

			if( name == "samurai5a_me" ) { util.SayNPC( "samurai", "samurai5b" ); }
			else if( name == "samurai5b" ) {
				GameMap.Instance.AddScreenMessage( "inv_remove:nitki.png" );
				util.StepProgress();
				cameraToPandas();
			}

			if( name == "panda1a_me" ) { util.SayNPC( "panda", "panda1b" ); }
			else if( name == "panda1b" ) { util.Say( "panda1b_me" ); }
			else if( name == "panda1b_me" ) {
				util.StepProgress();
				// The cannonball object is enabled for the destroy-the-wall task noted under g1.
				// Skip("cannon") later completes that task.
				util.ObjectEnable( "l10_Pyshka01_0" );
				util.AddSmallNote( "g1", "destroy_wall" );
				util.AddSmallNote( "g2", "\n" );
				util.AvatarHelp( "destroy_wall" );
			}

			if( name == "panda2a_me" ) { util.SayNPC( "panda", "panda2b" ); }
			else if( name == "panda2b" ) {
				util.StepProgress();
				util.Exec( "SkafandrPuzzle" );
				util.AvatarHelp( "choose_skafandr" );
			}

			if( name == "SkafandrPuzzleComplete" ) {
				util.StepProgress();
				util.Say( "panda3a_me" );

				// Both pandas get status 3 and are disabled until the well puzzle completes and
				// enables them again.
				util.ObjectSetStatus( "l10_Panda1_0", 3 );
				util.ObjectSetStatus( "l10_Panda2_0", 3 );
				util.ObjectDisable( "l10_Panda1_0" );
				util.ObjectDisable( "l10_Panda2_0" );
			}

			if( name == "panda3a_me" ) { util.SayNPC( "panda", "panda3b" ); }
			else if( name == "panda3b" ) {
				util.StepProgress();
				util.ObjectEnable( "l10_vodopad_0" );
				util.AddSmallNote( "h1", "load_oxygene" );
				util.AddSmallNote( "h2", "\n" );
				
				util.AvatarHelp( "take_oxygene" );
			}

			if( name == "KolodetsPuzzleComplete" ) {
				util.StepProgress();
				util.ObjectDisable( "l10_vodopad_0" );
				util.ObjectEnable( "l10_Panda1_0" );
				util.ObjectEnable( "l10_Panda2_0" );
				// h1 is struck out before the whole "h" group is removed.
				util.StrikeoutNote( "h1" );
				util.RemoveNotes( "h" );
				
				util.AvatarHelp( "speak_panda" );
			}


			if( name == "panda4a_me" ) { util.SayNPC( "panda", "panda4b" ); }
			else if( name == "panda4b" ) {
				util.StepProgress();
				// The command asks for the Level11 map to be loaded, which ends this level's
				// chain.
				GameMap.Instance.AddScreenMessage("NeedMapLoad:Maps\\Level11\\Map.map,1");
			}

		}


		

		public void InvertoryItemClick( string name ) {
			// Opening the magnifier puzzle removes the "a" notes. DialogClosed restores them if
			// the puzzle closes unfinished.
			if( name == "lupa" ) { util.Exec( "LypaPuzzle" ); util.RemoveNotes( "a" ); }
			
			// The first click on the draft enables the 15 ballista parts and opens the ballista
			// puzzle. The counter target is 8 in easy mode and 15 otherwise. The map picture is
			// then swapped for one named "chertej", so later clicks reach the branch below, which
			// only reopens the puzzle without re-enabling parts or advancing progress again.
			if( name == "firstchertej" ) {
				util.StepProgress();

				string[] items = new string[] {
						"l10_Ballista01_0",
						"l10_Ballista02_0",
						"l10_Ballista03_0",
						"l10_Ballista04_0",
						"l10_Ballista05_0",
						"l10_Ballista06_0",
						"l10_Ballista07_0",
						"l10_Ballista08_0",
						"l10_Ballista09_0",
						"l10_Ballista10_0",
						"l10_Ballista11_0",
						"l10_Ballista12_0",
						"l10_Ballista13_0",
						"l10_Ballista14_0",
						"l10_Ballista15_0"
					};

				util.EnableItemsToCollected( items );
				GameMap.Instance.AddScreenMessage( "pic_add:detail.png, 84, 196" );
				
				if( GameMap.Instance.EasyMode ) {
					GameMap.Instance.AddScreenMessage( "counter_add:detail, 24, 213, 8" );
					util.Exec( "PuzzleTemplate DialogBalista_easy.gui" );
				} else {
					GameMap.Instance.AddScreenMessage( "counter_add:detail, 24, 213, 15" );
					util.Exec( "PuzzleTemplate DialogBalista.gui" );
				}
				
				GameMap.Instance.AddScreenMessage( "inv_remove:map.png" );
				GameMap.Instance.AddScreenMessage( "inv_add:map.png, 28, 621,chertej" );

				

				// The b11 to b16 keys get line-break notes before the b3 task note and its b4 line
				// break are added.
				util.AddSmallNote( "b11", "\n" );
				util.AddSmallNote( "b12", "\n" );
				util.AddSmallNote( "b13", "\n" );
				util.AddSmallNote( "b14", "\n" );
				util.AddSmallNote( "b15", "\n" );
				util.AddSmallNote( "b16", "\n" );
				util.AddSmallNote( "b3", "made_katapulta" );
				util.AddSmallNote( "b4", "\n" );
				util.Say( "Smile", "idea" );
				util.AvatarHelp( "find_parts" );
			}
			if( name == "chertej" ) { 
				if( GameMap.Instance.EasyMode ) { util.Exec( "PuzzleTemplate DialogBalista_easy.gui" );
				} else { util.Exec( "PuzzleTemplate DialogBalista.gui" ); }
				
			}
		}

		/// <summary>
		/// Finds the "map" logic class, takes its designer method of the same name and runs it on
		/// this object with no arguments. The explicit cast throws InvalidCastException if that
		/// method is not a LogicDesignerMethod. The other two camera methods follow the same
		/// pattern.
		/// </summary>
		public void cameraToNinjas() {
			LogicClass logicClass = LogicSystemManager.Instance.MapClassManager.GetByName( "map" );
			LogicDesignerMethod method = (LogicDesignerMethod)( logicClass.GetMethodByName( "cameraToNinjas" ) );
			method.Execute( this, new object[ 0 ] );
		}
		
		/// <summary>
		/// Switches to Camera_2 and brings the ninja in. This repeats the NinjasPuzzleComplete
		/// steps and also sets the ninja's status to 3.
		/// </summary>
		public void setCameraToNinjas() {
			GameMap.Instance.AddScreenMessage( "setCamera:Camera_2" );
			util.ObjectEnable( "l10_Ninja_0" );
			util.ObjectShow( "l10_Ninja_0" );
			util.ObjectSetStatus( "l10_Ninja_0", 3 );
			util.ObjectShow( "Question_Ninja_0" );
			util.AvatarHelp( "speak_ninja" );
		}

		public void cameraToSamurais() {
			LogicClass logicClass = LogicSystemManager.Instance.MapClassManager.GetByName( "map" );
			LogicDesignerMethod method = (LogicDesignerMethod)( logicClass.GetMethodByName( "cameraToSamurais" ) );
			method.Execute( this, new object[ 0 ] );
		}
		
		/// <summary>
		/// Switches to the curve camera and re-enables both samurai along with their question
		/// marker.
		/// </summary>
		public void setCameraToSamurais() {
			GameMap.Instance.AddScreenMessage( "setCamera:MapCameraCurve_0" );
			util.ObjectEnable( "l10_Japan1_0" );
			util.ObjectEnable( "l10_Japan2_0" );
			util.ObjectShow( "Question_Samurai_1" );
			util.AvatarHelp( "speak_samurai" );
		}

		public void cameraToPandas() {
			LogicClass logicClass = LogicSystemManager.Instance.MapClassManager.GetByName( "map" );
			LogicDesignerMethod method = (LogicDesignerMethod)( logicClass.GetMethodByName( "cameraToPandas" ) );
			method.Execute( this, new object[ 0 ] );
		}
		
		/// <summary>
		/// Switches to Camera_3 and re-enables both pandas.
		/// </summary>
		public void setCameraToPandas() {
			GameMap.Instance.AddScreenMessage( "setCamera:Camera_3" );
			util.ObjectEnable( "l10_Panda1_0" );
			util.ObjectEnable( "l10_Panda2_0" );
			util.AvatarHelp( "speak_panda" );
		}

		public void Skip( string a_name ) {

			// Skipping the catapult uses the entity named Spear. If none exists, or it is not an
			// HOCollected, one is created on the map with the yadro logic class and then hidden.
			// The yadro cast below relies on that logic class.
			if( a_name == "katapulta" ) {
				HOCollected current = null;
				current = Entities.Instance.GetByName( "Spear" ) as HOCollected;
				if( current == null ) {
					current = Entities.Instance.Create( "Spear", Map.Instance ) as HOCollected;
					current.LogicClass = LogicSystemManager.Instance.MapClassManager.GetByName( "yadro" ) as LogicClass;

					current.PostCreate();
					current.Visible = false;
				}
				
				// mult runs only when an HOCollected with a logic object was found or created.
				if( current != null && current.LogicObject != null ) {
					( (yadro)current.LogicObject ).mult( );
				}
				util.Exec("Skip hide");
				util.StrikeoutNote( "b5" );
				
				// b5 (go_ninjas) is struck out before the "b" notes are removed.
				util.RemoveNotes( "b" );
			}
			if( a_name == "cannon" ) {
				// Skipping the cannon hides all 42 listed boxes. Names that do not resolve to an
				// HOCollected are passed over.
				string[] items = new string[] {
					"l10_Box04_0",
					"l10_Box06_0",
					"l10_Box07_0",
					"l10_Box08_0",
					"l10_Box09_0",
					"l10_Box10_0",
					"l10_Box138_0",
					"l10_Box139_0",
					"l10_Box140_0",
					"l10_Box141_0",
					"l10_Box15_0",
					"l10_Box16_0",
					"l10_Box17_0",
					"l10_Box19_0",
					"l10_Box22_0",
					"l10_Box23_0",
					"l10_Box24_0",
					"l10_Box25_0",
					"l10_Box28_0",
					"l10_Box29_0",
					"l10_Box33_0",
					"l10_Box34_0",
					"l10_Box35_0",
					"l10_Box36_0",
					"l10_Box37_0",
					"l10_Box38_0",
					"l10_Box39_0",
					"l10_Box40_0",
					"l10_Box41_0",
					"l10_Box42_0",
					"l10_Box43_0",
					"l10_Box44_0",
					"l10_Box45_0",
					"l10_Box46_0",
					"l10_Box47_0",
					"l10_Box50_0",
					"l10_Box52_0",
					"l10_Box54_0",
					"l10_Box55_0",
					"l10_Box56_0",
					"l10_Box59_0",
					"l10_Box60_0"
				};
				foreach( string item in items ) {
					HOCollected current = null;
					current = Entities.Instance.GetByName( item ) as HOCollected;
					if( current != null ) {
						current.Visible = false;
					}
				}
				util.StepProgress();
				util.ObjectHide( "l10HOCannon" );
				util.ObjectDisable( "l10HOCannon" );
				// The cannonball is shown but left disabled, the pandas are enabled, and the g1
				// wall task is struck out before the "g" notes are removed.
				util.ObjectShow( "l10_Pyshka01_0" );
				util.ObjectDisable( "l10_Pyshka01_0" );
				util.ObjectEnable( "l10_Panda1_0" );
				util.ObjectEnable( "l10_Panda2_0" );
				GameMap.Instance.AddScreenMessage( "CloseCannonWindow" );
				util.StrikeoutNote( "g1" );
				util.RemoveNotes( "g" );

				util.AvatarHelp( "speak_panda" );
				util.Exec("Skip hide");
			}
			
		}




		
	}
}
