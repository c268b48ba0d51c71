/*
 * Runs the map-level script of the level. Most progress is driven by DialogClosed, which looks at
 * the name of the dialog just closed and then starts the next line, enables objects, gives them
 * help indices, adds notes or steps progress. Dialogs therefore chain, because each branch opens a
 * dialog whose closing is handled by another branch. Create resets util, Skip finishes two
 * mini-game windows directly, and PostCreated adds the header notes outside World serialization
 * mode. Every handler runs only while a LogicSystemManager instance exists.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class map : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.GameMap __ownerEntity;

		//constructor
		public map( GameEntities.GameMap ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//subscribe to events
			ownerEntity.DialogClosed += delegate( GameEntities.GameMap __entity, string name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					DialogClosed( name );
				}
			};
			ownerEntity.Create += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					Create();
				}
			};

			ownerEntity.Skip += delegate( GameEntities.GameMap __entity, string a_name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					Skip( a_name );
				}
			};
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					PostCreated( loaded );
				}
			};
		}

		public new GameEntities.GameMap Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		/// <summary>
		/// Names are compared exactly, the first matching branch wins, and an unknown name does
		/// nothing. For example, closing "dragon01a_me" (said from dragon01.Click) shows
		/// "dragon01a", closing that shows "dragon01b_me", and closing that one enables the ten
		/// fish objects.
		/// </summary>
		public void DialogClosed( string name )
		{
			if (name == "dragon01a_me") {
				util.SayNPC ("dragon-red", "dragon01a");
				// Status 2 is the stage at which dragon01.Click waits for Fish.png on the cursor.
				util.ObjectSetStatus ("l6_Dragon01", 2);
				util.StepProgress ();
		  } 

			else if (name == "dragon01a") {
				util.Say ("Smile", "dragon01b_me");
			} 
			else if (name == "dragon01b_me") {
				util.SayNPC ("dragon-red", "dragon01b");

				string[] fishes = new string[] { "l6_fish01_0", "l6_fish02_0", "l6_fish03_0", "l6_fish04_0", "l6_fish05_0", "l6_fish06_0", "l6_fish07_0", "l6_fish08_0", "l6_fish09_0", "l6_fish10_0" };
				util.ObjectsEnable(fishes);
				// Every object in the group gets the same new number. The pre-increment puts it
				// one above all earlier indices, and dragon01 and scull restore that counter in
				// PostCreated.
				util.SetHelpIndex(fishes, ++util.GlobalHelpIndex);

				util.AddSmallNote("a10", "catch_fish");
				util.AddSmallNote("a10z", "\n");

				// Easy mode uses a different note call for the same list of objects.
				if (GameEntities.GameMap.Instance.EasyMode == true)
					util.AddSmallNoteEasyMode("a11", "fish", fishes);
				else
					util.AddSmallNote("a11", "fish", fishes);
				util.AvatarHelp("dragon01_fish");

			} 
			else if (name == "dragon01c") {
				// This list must match the array in scull.Click, which counts collected items
				// against it to decide when the set is complete.
				string[] skulls = new string[] { "l6_Skull-01_0", "l6_Skull-02_0", "l6_Skull-03_0", "l6_Skull-04_0", "l6_Skull-05_0", "l6_Skull-06_0", "l6_Skull-07_0", "l6_Skull-08_0", "l6_Skull-09_0", "l6_Skull-10_0", "l6_Skull-11_0", "l6_Skull-12_0", "l6_Skull-13_0", "l6_Skull-14_0", "l6_Skull-15_0" };
				util.ObjectsEnable(skulls);
				util.SetHelpIndex(skulls, ++util.GlobalHelpIndex);
				util.AddSmallNote("a10", "find_skull");
				util.AddSmallNote("a10z", "\n");
				if (GameEntities.GameMap.Instance.EasyMode == true)
					util.AddSmallNoteEasyMode("a11", "skull", skulls);
				else
					util.AddSmallNote("a11", "skull", skulls);
				util.AvatarHelp("dragon01_skull");
			} 
				
			else if (name == "dragon01d") {

				util.AddSmallNote("a10", "vulcan_stop");
				util.ObjectEnable ("l6_Kometa_0");
				util.SetHelpIndex ("l6_Kometa_0", ++util.GlobalHelpIndex);
				util.AvatarHelp ("dragon01_vulcan");
			} 
			else if (name == "kometa_me") {
				util.ObjectEnable ("l6_vertolet01_0");
				util.SetHelpIndex ("l6_vertolet01_0", ++util.GlobalHelpIndex);
			} 
			else if (name == "dragon01e01") {
				util.Say ("Surprise", "dragon01e01_me");
			}
			else if (name == "dragon01e01_me") {
				util.SayNPC ("dragon-red", "dragon01e02");
			} else if (name == "dragon01e02") {
				util.Say ("Surprise", "dragon01e02_me");
			}
			else if (name == "dragon01e02_me") {
				util.SayNPC ("dragon-red", "dragon01e03");
				util.AvatarHelp ("speak_egg");
				util.ObjectEnable ("l6_Sphere02_0");
				// Owner is the map itself, so this question mark is toggled on the map's own name.
				util.VisibleQuestionMark(Owner.Name, true);
        util.SetHelpIndex ("l6_Sphere02_0", ++util.GlobalHelpIndex);
				util.ObjectDisable ("l6_Dragon01");
			} 
			else if (name == "sphere02a_me") {
				util.SayNPC ("egg", "sphere02a");
				util.AvatarHelp ("sphere02_broke");
				util.ObjectEnable ("l6_Pila2_0");
				util.SetHelpIndex ("l6_Pila2_0", ++util.GlobalHelpIndex);
			} 
			else if (name == "sphere02a") {
				util.AddSmallNote ("a10", "broke_egg");
				util.ObjectDisable ("l6_Sphere02_0");
			} 
			else if (name == "straus1_me") {
				util.SayNPC ("straus", "straus1");
			} 
			else if (name == "straus1") {
				util.Say ("straus2_me");
			} 
			else if (name == "straus2_me") {
				util.SayNPC ("straus", "straus2");
			} 
			else if (name == "straus2") {
				util.Say ("straus3_me");
			} 
			else if (name == "straus3_me") {
				util.SayNPC ("straus", "straus3");
				// Status 3 is the value the "straus4" branch checks before clicking this object
				// again with status 1.
				util.ObjectSetStatus ("l6_Straus_0", 3);
				util.ObjectDisable ("l6_Straus_0");
				string[] shahty = new string[] { "l6_Shahta01_0", "l6_Shahta02_0", "l6_Shahta03_0"};
				util.ObjectsEnable(shahty);
				util.SetHelpIndex(shahty, ++util.GlobalHelpIndex);

				foreach (string name2 in shahty)
					util.ObjectShowParticles (name2, "Shine");

				util.AvatarHelp ("mine_dimond");
				util.AddSmallNote ("a11", "get_dimonds");
				util.AddSmallNote ("a11z", "\n");
			} 
			else if (name == "shahta_free") {
        // Only indices 0 to 3 build a toggle name; for example, index 2 gives "ToggleShahta02". At
        // 4 or more nothing is toggled.
        if (util.ShahtaIndex < 4)
					util.Toggle (string.Format("ToggleShahta0{0}", util.ShahtaIndex), true);
      } else if (name == "straus4_me") {
				util.SayNPC ("straus", "straus4");
			} 
			else if (name == "straus4") {
				// The object is re-clicked only while it is still at status 3, so a later status
				// stops the repeat.
				if (util.ObjectGetStatus ("l6_Straus_0") == 3) {
					util.ObjectChangeStatusAndClick ("l6_Straus_0", 1);
				}
			} 
			else if (name == "straus5_me") {
				util.SayNPC ("straus", "straus5");
			} 
			else if (name == "straus5") {
				util.ObjectHide ("l6_Straus_0");
				util.VisibleQuestionMark ("l6_Straus_0", false);
				util.ObjectShow ("l6_Straus01_0");
				util.ObjectShowMesh ("l6_Straus01_0", "Straus01");
				util.ObjectEnable ("Katapulta_0");
				util.SetHelpIndex ("Katapulta_0", ++util.GlobalHelpIndex);
				util.StepProgress ();
				util.ObjectShowParticles ("l6_vulkan_0", "Target");
				util.AvatarHelp ("straus_vulcan");
			} 
			else if (name == "dragon6") {
				util.Say ("Smile", "dragon6_me");
			} 
			else if (name == "dragon6_me") {
				util.SayNPC ("Dragon-green", "dragon7");
			} 
			else if (name == "dragon7") {
				// Status 2 of "l6_Dragon02" enables "l6_pogreb_0", and status 3 enables
				// "l6_Sunduk-verh_0" instead. Any other status leaves both untouched.
				int a = util.ObjectGetStatus ("l6_Dragon02");
				if (a == 2) {
					util.VisibleQuestionMark ("l6_pogreb_0", true);
					util.ObjectEnable ("l6_pogreb_0");
					util.SetHelpIndex ("l6_pogreb_0", ++util.GlobalHelpIndex);
					util.AvatarHelp ("sapfir_pogreb");
				} else if (a == 3) {
					util.VisibleQuestionMark ("l6_pogreb_0", false);
					util.ObjectEnable ("l6_Sunduk-verh_0");
					util.SetHelpIndex ("l6_Sunduk-verh_0", ++util.GlobalHelpIndex);
					util.VisibleQuestionMark ("l6_Sunduk-verh_0", false);
					util.AvatarHelp ("");
				}
			} 
			else if (name == "kompas_me") {
        util.AvatarHelp("");
				util.Reset ();
				GameCommon.EngineConsole.Instance.ExecuteString ("LevelFinished");
			} 

			else if (name == "SawGearsPuzzleComplete") {
				util.ObjectSetStatus ("l6_Pila2_0", 3);
				util.ObjectEnable ("l6_vertolet01_0");
				util.SetHelpIndex ("l6_vertolet01_0", ++util.GlobalHelpIndex);
				util.ObjectEnable ("l6_Sphere02_0", false);
				util.StepProgress ();
				util.Say ("pila02b_me");
			}

			else if (name == "ShahtaPuzzleComplete")
				util.MoveToNextShahta();

			else if (name == "SapfirSundukPuzzleComplete" || name == "FifteenPuzzleComplete") {
				util.StepProgress ();
				// If GetObject returns null, only the enabling, the help index and the click are
				// skipped; the progress step, the particles and the avatar help still run.
				GameEntities.HOCollected obj = util.GetObject("l6_Sunduk-verh_0");
				if(obj != null)
				{
					obj.Enabled = true;
					obj.HelpIndex = ++util.GlobalHelpIndex;
					obj.OnClick();
				}
				util.ObjectShowParticles ("l6_Sunduk-niz_0", "Appear");
				util.AvatarHelp ("sunduk_kompas");
			}

		}

		public void Create() {
			// Create only resets util; the header notes are added later in PostCreated.
			util.Reset ();
		}


		public void Skip( string a_name )
		{
			// Any name starting with "vertolet" takes this branch, while "katapulta" must match
			// exactly. Both paths run "Skip hide" and then close their window.
			if (a_name.StartsWith("vertolet")) {
				GameEntities.HOKranVertolet vertolet = util.GetObject ("l6_vertolet01_0") as GameEntities.HOKranVertolet;
				if (vertolet != null) {
					vertolet.Skip (0);
				}
				util.Exec ("Skip hide");
				GameEntities.GameMap.Instance.AddScreenMessage ("CloseKranVertoletWindow");
					
			} 
			else if (a_name == "katapulta"){
				GameEntities.HOCollected straus1 = util.GetObject ("l6_Straus01_0");
				if (straus1 != null) {
					// Status 3 is set before OnClick so the simulated click runs with that status.
					// Only after that is the object hidden, disabled and its mesh removed.
					straus1.Status = 3;
					straus1.OnClick();
					straus1.Visible = false;
					straus1.Enabled = false;
					util.ObjectHideMesh ("l6_Straus01_0", "Straus01");
				}
				GameEntities.HOKatapulta kat = util.GetObject ("Katapulta_0") as GameEntities.HOKatapulta;
				if (kat != null) {
					kat.Enabled = false;
				}
				util.Exec ("Skip hide");
				GameEntities.GameMap.Instance.AddScreenMessage ("CloseKatapultaWindow");
			}

		}
		public void PostCreated( bool loaded )
		{
			// The method returns before adding anything in World mode, so the "0" and "00" header
			// notes are added only in other serialization modes.
			if (Engine.EntitySystem.EntitySystemWorld.Instance.SerializationMode == Engine.EntitySystem.SerializationModes.World)
			{
				return;
			}

			GameEntities.GameMap.Instance.AddNote( "0", Engine.LanguageManager.Instance.Translate("UI", "Find:"), util.BigSize, util.Black);
			GameEntities.GameMap.Instance.AddNote("00", Engine.LanguageManager.Instance.Translate("UI", "Line"), util.SmallSize, util.Black);
		}
	}
}
