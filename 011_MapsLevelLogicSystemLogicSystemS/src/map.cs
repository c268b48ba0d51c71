/*
 * Drives one level's scripted quest flow and lighting effects for a GameMap. The constructor
 * subscribes to the map's dialog-closed, post-create, tick, inventory-click and skip events. Each
 * handler first returns if LogicSystemManager.Instance is null. DialogClosed and Skip advance the
 * story by name: they open the next dialog, enable, show or hide scene objects by entity name,
 * add, strike out or remove journal notes, and call util.StepProgress. FadeIn or FadeOut set the
 * fade state held in the public fields, and Tick advances it, lerping the owner's ambient light on
 * each tick until the target time is reached.
 */
#region Using Directives

using System;
using Engine;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.Utils;
using Engine.Renderer;
using Engine.FileSystem;
using Engine.UISystem;
using Engine.Scripting;
using Engine.Networking;
//
using GameCommon;
using GameEntities;
using Ms = System.Single;

#endregion

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Logic object bound to a single GameMap. Quest steps act on entities that util,
	/// Entities.Instance or GameMap.Instance look up by name.
	/// </summary>
	public class map : LogicEntityObject
	{
        /// <summary>
        /// Set once in the constructor and exposed through Owner. The fade code reads and writes
        /// the owner's AmbientLight and timers.
        /// </summary>
        GameMap __ownerEntity;

        public GameMap Owner
        {
            get { return __ownerEntity; }
        }

        /// <summary>
        /// Interpolates every channel, alpha included, by treating both colors as Vec4. An f of 0
        /// returns a and an f of 1 returns b. For example, a red of 0.1, a b red of 0.65 and an f
        /// of 0.5 give a result red of 0.375.
        /// </summary>
        public ColorValue ColorLerp(ColorValue a, ColorValue b, float f)
        {
            Vec4 vec_a = a.ToVec4();
            Vec4 vec_b = b.ToVec4();
            Vec4 lerp = Vec4.Lerp(vec_a, vec_b, f);

            ColorValue resultColor = new ColorValue();
            resultColor.Red = lerp.X;
            resultColor.Green = lerp.Y;
            resultColor.Blue = lerp.Z;
            resultColor.Alpha = lerp.W;

            return resultColor;
        }

        /// <summary>
        /// Lerps from the range's Minimum to its Maximum.
        /// </summary>
        public ColorValue ColorLerp(ColorValueRange r, float f)
        {
            return ColorLerp(r.Minimum, r.Maximum, f);
        }

        /// <summary>
        /// Fade clock shared by FadeIn, FadeOut and Tick. localTime counts up from zero by
        /// Entity.TickDelta until it reaches targetTime, and both are in the same unit as
        /// TickDelta.
        /// </summary>
        public float localTime = 0;
        public float targetTime = 0;
        /// <summary>
        /// originalColor is the ambient light captured when FadeIn starts, and targetColor is the
        /// color it fades to. FadeOut sets neither, so it runs back from the colors left by the
        /// latest FadeIn, or from two default ColorValues if none has run.
        /// </summary>
        public ColorValue originalColor = new ColorValue();
        public ColorValue targetColor = new ColorValue();
        /// <summary>
        /// Tick handles each flag on its own. FadeOut clears fadeIn, while FadeIn only sets fadeIn.
        /// </summary>
        public bool fadeIn = false;
        public bool fadeOut = false;

        /// <summary>
        /// Resets the clock and starts a fade from targetColor back to originalColor over time. The
        /// AddTimer call here is matched by the RemoveTimer that Tick calls once the fade
        /// completes.
        /// </summary>
        public void FadeOut(float time)
        {
            fadeIn = false;
            fadeOut = true;
            localTime = 0;
            targetTime = time;
            Owner.AddTimer();
        }

        //handlers of all events of the object:
        public map(GameMap ownerEntity)
            : base(ownerEntity)
        {
            // Every handler linked below ignores the sender, checks for an unloaded logic system,
            // and forwards only its payload to the method of the same name on this object.
            __ownerEntity = ownerEntity;
            //link event handlers:
            ownerEntity.DialogClosed += delegate( GameMap __entity, string name)
            {
                //check if mod was unloaded
                if (LogicSystemManager.Instance == null)
                    return;

                DialogClosed( name);
            };

            ownerEntity.PostCreated += delegate( Entity __entity, bool  loaded)
            {
                //check if mod was unloaded
                if (LogicSystemManager.Instance == null)
                    return;

                // loaded is passed through, but PostCreated decides by the world's serialization
                // mode instead.
                PostCreated( loaded);
            };

            ownerEntity.Tick += delegate( Entity __entity)
            {
                //check if mod was unloaded
                if (LogicSystemManager.Instance == null)
                    return;

                // Runs on every map tick, and does nothing unless a fade flag is set.
                Tick();
            };

            ownerEntity.InvertoryItemClick += delegate( GameMap __entity, string name)
            {
                //check if mod was unloaded
                if (LogicSystemManager.Instance == null)
                    return;

                // Item names such as plan, trap, kolba and zmeya are dispatched there.
                InvertoryItemClick( name);;
            };

            ownerEntity.Skip += delegate( GameMap __entity, string a_name)
            {
                //check if mod was unloaded
                if (LogicSystemManager.Instance == null)
                    return;

                // a_name selects a skip branch: mozg, oblako or chickens.
                Skip(a_name);
            };
        }


		/// <summary>
		/// Dispatches on the name of the dialog or puzzle that just closed. Dialog chains work by
		/// name matching: the name handed to util.Say or util.SayNPC is the one a later branch
		/// tests for. So closing wolf1a opens wolf1a_me, and closing that opens wolf1b. The if
		/// groups are independent, but every tested name is distinct, so at most one branch runs
		/// per call. Unknown names do nothing.
		/// </summary>
		public void DialogClosed( string name)
        {
            
        if (name == "wolf1a")
            util.Say("Surprise", "wolf1a_me");

        else if (name == "wolf1a_me")
        {    
        // End of the opening wolf exchange. badtree_0 is enabled and the question marker moves
        // from the wolf to the tree.
        util.SayNPC("wolf", "wolf1b");
        util.ObjectEnable("badtree_0");
    
        util.ObjectHide("Question_Wolf");
        util.ObjectShow("Question_Tree");
    	
    	// Notes come in pairs, a text entry and a newline spacer, under keys that share a first
    	// letter. That letter, here a, is what StrikeoutNotes and RemoveNotes are later given:
    	// oak5a strikes these out and wolf3a_me removes them.
    	util.AddMiddleNote("a_password", "password");
    	util.AddMiddleNote("a_pb", "\n");
        util.AvatarHelp("speak_tree");
    	}

    
    if (name == "oak1a_me")
        util.SayNPC("tree", "oak1b");

    else if (name == "oak1b")
        util.Say("Surprise", "oak1b_me");

    else if (name == "oak1b_me")
        util.SayNPC("tree", "oak1c");

    else if (name == "oak1c")     
        util.Say("oak1c_me");

    else if (name == "oak1c_me")
        util.SayNPC("tree", "oak1d");

    else if (name == "oak1d")
    {
        // Enables l4Vedro_0 and opens the b and c note groups. MozgPuzzleComplete removes the b
        // group.
        util.ObjectEnable("l4Vedro_0");
		util.AddSmallNote("b1", "water_oak");
		util.AddSmallNote("b19", "\n");
        
		// The third argument lists the entity names the note is given. The same shape is used for
		// every collection goal below.
		string[] collectedObjectsNames = {"l4Vedro_0"};
		util.AddSmallNote("c41", "Vedro", collectedObjectsNames);	
		util.AddSmallNote("c49", "\n");
        
        util.ObjectHide("Question_Tree");
        util.AvatarHelp("find_vedro");
    }
    

    // Opens the goal for the ten l4Penek objects. They are passed to EnableItemsToCollected and
    // listed in note e41, which uses the EasyMode variant when GameMap.Instance.EasyMode is set.
    if (name == "oak2a")
    {
		string[] objectIdents =
		{
		  "l4Penek01_0",
		  "l4Penek02_0",
		  "l4Penek03_0",
		  "l4Penek04_0",
		  "l4Penek05_0",
		  "l4Penek06_0",
		  "l4Penek07_0",
		  "l4Penek08_0",
		  "l4Penek09_0",
		  "l4Penek10_0"
		};
		
		util.EnableItemsToCollected(objectIdents);

        util.AddSmallNote("d1", "clear_forest");
		util.AddSmallNote("d19", "\n");
		if (GameMap.Instance.EasyMode)
		  util.AddSmallNoteEasyMode("e41", "Penki", objectIdents);
        else
          util.AddSmallNote("e41", "Penki", objectIdents);

        util.AvatarHelp("find_penek");
    }  
    

    // Third tree conversation. Its last line, oak3c, starts the mozg puzzle.
    if (name == "oak3a_me")
    {
        util.SayNPC("tree", "oak3b");
        util.ObjectHide("Question_Tree");
    }

    else if (name == "oak3b")
        util.Say("Scare", "oak3b_me");

    else if (name == "oak3b_me")
        util.SayNPC("tree", "oak3c");

    else if (name == "oak3c")
    {
        util.AddSmallNote("f1", "return_mozg");
        util.AddSmallNote("f19", "\n");
        // Camera changes are sent as text screen messages of the form setCamera:name.
        // MapCameraCurve_0 is restored by mozg_finish and by the mozg skip.
        GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_1");
		util.Exec("Skip mozg");
		util.ObjectEnable("mozg1_0");
        util.AvatarHelp("return_mozg");
        // The six brusok pieces plus mozg1_0 are the same set that the mozg branch of Skip
        // disables.
        string[] ObjectIdents = { "brusok01_0", "brusok02_0", "brusok03_0", "brusok04_0", "brusok05_0", "brusok06_0", "mozg1_0" };
		util.ObjectsEnable(ObjectIdents);
    }


    // The mozg branch of Skip carries the same four closing steps: camera curve 0, Skip hide, the
    // tree marker, and a progress step.
    if (name == "mozg_finish")
    {
		GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_0");
        util.Exec("Skip hide");
        util.ObjectShow("Question_Tree");
        util.StepProgress();
        util.AvatarHelp("speak_tree");
    }


    // Clears the water, stump and mozg goal groups b, d, e and f. Group j is struck out first and
    // then removed. mozg2_0 is disabled.
    if (name == "MozgPuzzleComplete")
    {
        util.ObjectEnable("badtree_0");
        util.ObjectDisable("mozg2_0");
        util.RemoveNotes("b");
        util.RemoveNotes("d");
        util.RemoveNotes("e");
        util.RemoveNotes("f");

        util.StrikeoutNotes("j");
        util.RemoveNotes("j");
        util.AvatarHelp("speak_tree");
        util.StepProgress();
        util.ObjectShow("Question_Tree");
    }


    if (name == "oak5a")
        util.StrikeoutNotes("a");


    // Inventory changes go through screen messages of the form inv_remove:image or inv_add:image.
    // The same form is used for each used-up item below.
    if (name == "PoisonPuzzleComplete")
    {
        util.ObjectEnable("Vedma_sc_0");
		GameMap.Instance.AddScreenMessage("inv_remove:zmeia.png");
        util.ObjectShow("Question_Vedma");
        util.AvatarHelp("speak_vedma");
        util.StepProgress();
    }
    


    if (name == "wolf3a")
        util.Say("Fury", "wolf3a_me");

    else if (name == "wolf3a_me")
    {
        // zaslon_0 and l4Tuman_0 are completed directly. Each is looked up by name, and only if it
        // exists as an HOCollected is ObjectCollected called and Status set to 1.
        HOCollected zaslon = Entities.Instance.GetByName("zaslon_0") as HOCollected;
		if (zaslon != null)
		{
			zaslon.ObjectCollected();
			zaslon.Status = 1;
		}

		HOCollected tuman = Entities.Instance.GetByName("l4Tuman_0") as HOCollected;
		if (tuman != null)
		{
			tuman.ObjectCollected();
			tuman.Status = 1;
		}

        util.ObjectEnable("Vedma_sc_0");
		util.ObjectShow("Question_Vedma");
        
        util.RemoveNotes("a");
		util.AvatarHelp("speak_vedma");
        util.StepProgress();
    }


    if (name == "vedma1a_me")
        util.SayNPC("vedma", "vedma1b");

    else if (name == "vedma1b")     
        util.Say("vedma1b_me");

    else if (name == "vedma1b_me")
        util.SayNPC("vedma", "vedma1c");

    else if (name == "vedma1c")
    {
		// The union of the three per-kind lists below, 7 plus 5 plus 3 giving 15 names. The whole
		// set goes to EnableItemsToCollected, while each kind gets its own note, i41 to i43.
		string[] ObjectIdents =
		{
		  "muhomor01_0",
		  "muhomor02_0",
		  "muhomor03_0",
		  "muhomor04_0",
		  "muhomor05_0",
		  "muhomor06_0",
		  "muhomor07_0",
		  "poganka01_0",
		  "poganka02_0",
		  "poganka03_0",
		  "poganka04_0",
		  "poganka05_0",
		  "siroejka01_0",
		  "siroejka02_0",
		  "siroejka03_0"
		};

        string[] muhomorIdents =
		{
		  "muhomor01_0",
		  "muhomor02_0",
		  "muhomor03_0",
		  "muhomor04_0",
		  "muhomor05_0",
		  "muhomor06_0",
		  "muhomor07_0"
		};

        string[] poganIdents =
		{
		  "poganka01_0",
		  "poganka02_0",
		  "poganka03_0",
		  "poganka04_0",
		  "poganka05_0"
		};

        string[] siriojIdents =
		{
		  "siroejka01_0",
		  "siroejka02_0",
		  "siroejka03_0"
		};	

		util.EnableItemsToCollected(ObjectIdents);

        // The potion goal is a g middle note, which vedma6a strikes out at the end of the level.
        util.AddMiddleNote("g_zelie", "zelie");
		util.AddMiddleNote("g_zz", "\n");
		util.AddSmallNote("h1", "find_grib");
		util.AddSmallNote("h19", "\n");

        if (GameMap.Instance.EasyMode)
        {
		  util.AddSmallNoteEasyMode("i41", "muhomor", muhomorIdents);
		  util.AddSmallNoteEasyMode("i42", "poganka", poganIdents);
		  util.AddSmallNoteEasyMode("i43", "siroejka", siriojIdents);
        }
        else
        {
          util.AddSmallNote("i41", "muhomor", muhomorIdents);
          util.AddSmallNote("i42", "poganka", poganIdents);
          util.AddSmallNote("i43", "siroejka", siriojIdents);
        }
        util.AvatarHelp("find_grib");
    }
    
    
    if (name == "vedma2a")
        util.Say("Scare", "vedma2a_me");

    else if (name == "vedma2a_me")
        util.SayNPC("vedma", "vedma2b");

    else if (name == "vedma2b")
    {
		// Seven Zmea objects become collection targets under note k41. Clicking the zmeya
		// inventory item starts PoisonPuzzle.
		string[] objectIdents =
		{
		  "Zmea01_0",
		  "Zmea02_0",
		  "Zmea03_0",
		  "Zmea04_0",
		  "Zmea05_0",
		  "Zmea06_0",
		  "Zmea07_0"
		};
		util.EnableItemsToCollected(objectIdents);

		util.AddSmallNote("j_zmei", "find_zmeya");
		util.AddSmallNote("j_zz", "\n");
		if (GameMap.Instance.EasyMode)
		  util.AddSmallNoteEasyMode("k41", "zmeya", objectIdents);
        else
		  util.AddSmallNote("k41", "zmeya", objectIdents);
        

		util.AddSmallNote("k49", "\n");

        util.AvatarHelp("find_zmeya");
    }

    
    
    if (name == "vedma5a")
        util.Say("Surprise", "vedma5a_me");

    else if (name == "vedma5a_me")
        util.SayNPC("vedma", "vedma5b");

    else if (name == "vedma5b")
    {   
        // KremPuzzleComplete enables wolf_0 again and sets its status to 5.
        util.ObjectEnable("wolf_0");
        util.AddSmallNote("w1", "take_hvost");
        util.AddSmallNote("w19", "\n");
        util.AvatarHelp("speak_wolf");
    }



    if (name == "oak6a_me")
        util.SayNPC("tree", "oak6b");

    else if (name == "oak6b")
    {
        util.ObjectHide("Question_Tree");
        // Opens the l goal, plus an m note tracking the single object lopata_0.
        // KolbaPuzzleComplete removes the l group.
        util.ObjectEnable("lopata_0");   

        util.AddSmallNote("l_ch", "give_chernozem");
        util.AddSmallNote("l_zz", "\n");

        string[] collectedObjectsNames = {"lopata_0"};
		util.AddSmallNote("m41", "lopata", collectedObjectsNames);
        util.AddSmallNote("m49", "\n");

        util.AvatarHelp("find_lopata");
    }



    if (name == "oak7a_me")
        util.SayNPC("tree", "oak7b");

    else if (name == "oak7b")
    {
        // The oblako skip later disables totem_0 and removes the n notes added here.
        util.ObjectEnable("totem_0");
        util.AddSmallNote("n_1", "activate_idol");
        util.AddSmallNote("n_9", "\n");
        
        util.AvatarHelp("activate_idol");
    }

    

    // The l, n, s and t groups are removed first. multfilm then runs the designer-defined routine
    // before progress is stepped.
    if (name == "KolbaPuzzleComplete")
    {
		GameMap.Instance.AddScreenMessage("inv_remove:kolbachki.png");
        util.RemoveNotes("l"); 
        util.RemoveNotes("n");
        util.RemoveNotes("s");
        util.RemoveNotes("t");

        multfilm();
        
		util.StepProgress();    
    }  

    
    if (name == "oak8a_me")
        util.SayNPC("tree", "oak8b");

    else if (name == "oak8b")
    {
		string[] objectIdents =
		{
		  "Kolba01_0",
		  "Kolba02_0",
		  "Kolba03_0",
		  "Kolba04_0",
		  "Kolba05_0",
		  "Kolba06_0",
		  "Kolba07_0"
		};
		util.EnableItemsToCollected(objectIdents);

		util.AddSmallNote("s1", "collect_kolba");
		util.AddSmallNote("s9", "\n");
		// Unlike the other collection goals, t1 has no EasyMode variant.
		util.AddSmallNote("t1", "kolba", objectIdents);
		util.AddSmallNote("t9", "\n");

        util.AvatarHelp("find_kolba");
    }



    // Only enables pila_0.
    if (name == "vedma4a")
        util.ObjectEnable("pila_0");



    if (name == "wolf4a_me")
        util.SayNPC("wolf", "wolf4b");

    else if (name == "wolf4b")
        util.Say("Smile", "wolf4b_me");

    else if (name == "wolf4b_me")
    {
        util.SayNPC("wolf", "wolf4c");
    }

    else if (name == "wolf4c")
    {      
        // The wolf conversation ends by enabling the scarecrow and its question marker. The
        // chickens skip repeats these last steps.
        util.ObjectEnable("Pugalo_sc_0");
        util.ObjectShow("Question_Pugalo");
        util.StepProgress();
        util.AvatarHelp("speak_pugalo");
    }




    if (name == "pugalo1a")
    {
		// All ten birds become collection targets. The rooster and the hens get separate notes,
		// wb2 and wb3, and the camera moves to MapCameraCurve_2,1 before Skip chickens is
		// executed.
		string[] objectIdents = 
		{
		  "Petyh_0",
		  "Chicken_0",
		  "Chicken_1",
          "Chicken_2",
		  "Chicken_3",
          "Chicken_4",
		  "Chicken_5",
          "Chicken_6",
		  "Chicken_7",
		  "Chicken_8"
		};  

        string[] petuhIdents = { "Petyh_0" };

        string[] chikenIdents =
		{
		  "Chicken_0",
		  "Chicken_1",
          "Chicken_2",
		  "Chicken_3",
          "Chicken_4",
		  "Chicken_5",
          "Chicken_6",
		  "Chicken_7",
		  "Chicken_8"
		};



        util.EnableItemsToCollected(objectIdents);

        util.AddSmallNote("wa0", "take_chickens");
        util.AddSmallNote("wa1", "\n");
        util.AddSmallNote("wb2", "petuh", petuhIdents);
        util.AddSmallNote("wb3", "chicken", chikenIdents);

        GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_2,1");
		util.Exec("Skip chickens");

        // The sound plays through the rooster entity, and only when Petyh_0 exists as an
        // HOCollected.
        GameEntities.HOCollected petuh = Entities.Instance.GetByName("Petyh_0") as GameEntities.HOCollected;
		if (petuh != null)
        {
            petuh.PlaySound("HO/Sounds/witch_chikens.ogg", 1);
        }


		// Five hens get OnePublicPath and three get OneLocalPath. Chicken_3 and Petyh_0 get no
		// path call.
		util.ObjectSetMoveOnPath("Chicken_0", MoveTypes.OnePublicPath);
		util.ObjectSetMoveOnPath("Chicken_1", MoveTypes.OnePublicPath);
		util.ObjectSetMoveOnPath("Chicken_2", MoveTypes.OnePublicPath);
		util.ObjectSetMoveOnPath("Chicken_5", MoveTypes.OnePublicPath);
		util.ObjectSetMoveOnPath("Chicken_7", MoveTypes.OnePublicPath);

		util.ObjectSetMoveOnPath("Chicken_4", MoveTypes.OneLocalPath);
		util.ObjectSetMoveOnPath("Chicken_6", MoveTypes.OneLocalPath);
		util.ObjectSetMoveOnPath("Chicken_8", MoveTypes.OneLocalPath);

        util.AvatarHelp("take_chicken");
    }

    if (name == "pugalo2a")
        util.Say("pugalo2a_me");

    else if (name == "pugalo2a_me")
        util.SayNPC("pugalo", "pugalo2b");

    else if (name == "pugalo2b")
    {             
		string[] objectIdents = 
		{
		  "Morkovka01_0",
		  "Morkovka02_0",
		  "Morkovka03_0",
		  "Morkovka04_0",
		  "Morkovka05_0",
		  "Morkovka06_0",
		  "Morkovka07_0"
		};	
				
		util.EnableItemsToCollected(objectIdents);

        // x0 is later struck out, and x03 and x05 are removed, by KremPuzzleComplete.
        util.AddSmallNote("x0", "find_krem");
        util.AddSmallNote("x01", "\n");
        util.AddSmallNote("x03", "find_podval");
        util.AddSmallNote("x05", "\n");

        if (GameMap.Instance.EasyMode)
		  util.AddSmallNoteEasyMode("x1", "morkovka", objectIdents);
        else
          util.AddSmallNote("x1", "morkovka", objectIdents);
        


        util.AvatarHelp("find_morkovka");
    }


    
    if (name == "KremPuzzleComplete")
    {
        // Uses the single-note calls on exact keys: x0 is struck out, x03 and x05 are removed, and
        // x01 and x1 are kept.
        util.StrikeoutNote("x0");
        util.RemoveNote("x03");
        util.RemoveNote("x05");
        util.AddSmallNote("y0", "do_wolf");
        util.AddSmallNote("y01", "\n");
        util.ObjectDisable("pogreb_0");
        util.ObjectEnable("wolf_0");
		GameMap.Instance.AddScreenMessage("inv_add:krem.png, 23, 624");
		util.ObjectSetStatus("wolf_0", 5);
	    util.StepProgress();
        util.AvatarHelp("use_krem");
    }
  

    // Either dialog name leads to the same trap goal.
    if (name == "DialogPlan" || name == "DialogPlanComplete")
    {
		string[] objectIdents = 
		{
        "kletka_0",
        "nojnici01_0",
        "verevka_0"
		};
    	
        util.EnableItemsToCollected(objectIdents);

        util.AddSmallNote("z0", "trap_wolf");
        util.AddSmallNote("z01", "\n");
        util.AddSmallBlackNote("z04", "kletka", 1);
        util.AddSmallBlackNote("z06", "rope", 1);
        util.AddSmallBlackNote("z08", "nojnici", 1);
		util.StepProgress();    
    }

    


    if (name == "VolkTrapPuzzleComplete")
    {
		// The three trap parts leave the inventory. Then wolf_0 is disabled, hvost gets status 2
		// and kletka_1 is shown.
		GameMap.Instance.AddScreenMessage("inv_remove:kletka.png");
		GameMap.Instance.AddScreenMessage("inv_remove:nojnici.png");
		GameMap.Instance.AddScreenMessage("inv_remove:verevka.png");
        util.ObjectDisable("wolf_0");
		util.ObjectSetStatus("hvost", 2);
        util.ObjectShow("kletka_1");
        util.StrikeoutNote("z0"); 
        util.AvatarHelp("take_hvost");
		util.StepProgress();
    }

    // Reopens the VolkTrap window, the same one the trap inventory click opens once all three
    // parts are collected.
    if (name == "volk_trap_error")
	  GameMap.Instance.ShowWindow("VolkTrap");
    
    

        
    // Strikes out the g potion notes. Closing the reply vedma6a_me executes LevelFinished, the
    // last step of the chain.
    if (name == "vedma6a")
    {  
        util.Say("vedma6a_me");
        util.StrikeoutNotes("g"); 
    }
    else if (name == "vedma6a_me")
        util.Exec("LevelFinished");
        
}


		
		public void PostCreated( bool loaded)
		{
            // A loaded save brings its notes back with it: the header is added to a new map only.
            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World)
                return;

            // Header notes use keys 0 and 00, with text translated from the UI section, in big and
            // small sizes.
            GameMap.Instance.AddNote("0", LanguageManager.Instance.Translate("UI", "Find:"), util.BigSize, util.Black);
			GameMap.Instance.AddNote("00", LanguageManager.Instance.Translate("UI", "Line"), util.SmallSize, util.Black);
		}

        /// <summary>
        /// Captures the current ambient light as originalColor so Tick can lerp from it to color
        /// over time.
        /// </summary>
        public void FadeIn(ColorValue color, float time)
        {
            fadeIn = true;
            localTime = 0;
            targetTime = time;
            originalColor = Owner.AmbientLight;
            targetColor = color;
            Owner.AddTimer();
        }

        /// <summary>
        /// Each active fade adds Entity.TickDelta to the shared localTime. When it reaches
        /// targetTime, localTime is clamped so the final ratio is exactly 1, the flag is cleared
        /// and the timer removed. The last lerp still runs on that tick. Example: FadeIn over 2
        /// with localTime at 0.5 gives f = 0.25, a quarter of the way from originalColor to
        /// targetColor.
        /// </summary>
        public void Tick()
        {
            if (fadeIn)
            {
                localTime += Entity.TickDelta;
                if (localTime >= targetTime)
                {
                    fadeIn = false;
                    localTime = targetTime;
                    Owner.RemoveTimer();
                }
                
                Owner.AmbientLight = ColorLerp(originalColor, targetColor, localTime / targetTime);
            }

            if (fadeOut)
            {
                localTime += Entity.TickDelta;
                if (localTime >= targetTime)
                {
                    fadeOut = false;
                    localTime = targetTime;
                    Owner.RemoveTimer();
                }

                // Runs the lerp in reverse, so an f of 1 yields originalColor.
                Owner.AmbientLight = ColorLerp(targetColor, originalColor, localTime / targetTime);
            }
        }

        public void multfilm()
        {
            // Looks up the designer class named map and its method multfilm, then executes it with
            // this object and no arguments. The cast throws InvalidCastException if the method is
            // not a LogicDesignerMethod.
            LogicClass mapClassType = LogicSystemManager.Instance.MapClassManager.GetByName("map");
            LogicDesignerMethod method = (LogicDesignerMethod)mapClassType.GetMethodByName("multfilm");
            method.Execute(this, new object[0]);
        }

        public void StartFadeIn()
        {
        // Dims the map to 0.1 gray over 2. If Light_0 exists as a Light, that light is faded to
        // 0.65 over the same time through its logic object, cast to light.
        FadeIn(new ColorValue(0.1f, 0.1f, 0.1f), 2);
        Light lamp = Entities.Instance.GetByName("Light_0") as Light;
        if (lamp != null)
        {
            ((light)lamp.LogicObject).FadeIn(new ColorValue(0.65f, 0.65f, 0.65f), 2);
        }
        }

        public void StartFadeOut()
        {
        // Reverses StartFadeIn in 1, using the colors FadeIn stored on this map.
        FadeOut(1f);
        Light lamp = Entities.Instance.GetByName("Light_0") as Light;
        if (lamp != null)
        {
            ((light)lamp.LogicObject).FadeOut(1f);
        }
        }
        
        /// <summary>
        /// Makes Light_Molnia visible and fades it in to 5.5 per channel in 0.3. FinishMolnia fades
        /// it back over 0.7 but does not hide it.
        /// </summary>
        public void StartMolnia()
        {
            Light molnia = Entities.Instance.GetByName("Light_Molnia") as Light;
            if (molnia != null)
            {
				molnia.Visible = true;                
                ((light)molnia.LogicObject).FadeIn(new ColorValue(5.5f, 5.5f, 5.5f), 0.3f);
            }
        }

        public void FinishMolnia()
        {
            Light molnia = Entities.Instance.GetByName("Light_Molnia") as Light;
            if (molnia != null)
            {  
                ((light)molnia.LogicObject).FadeOut(0.7f);
            }
        }

        public void MultFinished()
        {
            // Swaps Joludi for the three separate Jolud objects, each enabled and shown. Then
            // shows rainbow_0, sets Vedma_sc_0 to status 3 and opens the u goal listing those
            // three names.
            util.ObjectEnable("Jolud");
            util.ObjectEnable("Jolud01");
            util.ObjectEnable("Jolud02");
            util.ObjectDisable("Joludi");

            util.ObjectShow("Jolud");
            util.ObjectShow("Jolud01");
            util.ObjectShow("Jolud02");
            util.ObjectHide("Joludi");
    
            util.ObjectShow("rainbow_0");    
            util.ObjectSetStatus("Vedma_sc_0", 3);

            util.AddSmallNote("u1", "collect_joludi");
            util.AddSmallNote("u19", "\n");

            string[] names =
            {
            "Jolud",
            "Jolud01",
            "Jolud02"
            };

            util.AddSmallNote("u2", "jolud", names);
            util.AddSmallNote("u29", "\n"); 
            util.AvatarHelp("take_jolud");    
        }
        
        public void InvertoryItemClick(string name)       
        {
            if (name == "plan")
            {
             // The plan item opens the DialogPlan puzzle and leaves the inventory. Its completion
             // reaches DialogClosed as DialogPlan or DialogPlanComplete.
             util.Exec("PuzzleTemplate DialogPlan.gui");
	         GameMap.Instance.AddScreenMessage("inv_remove:plan.png");
            }
           
            if (name == "trap")
            {
                string[] collectedObjects = 
	            {
                "kletka_0",
                "nojnici01_0",
                "verevka_0"
	            };
            
                // The second list passed to IsAllItemsCollected is empty. The window opens only
                // when the call returns true for the three trap parts.
                string[] objectIdents = new string[0];
             
            if (util.IsAllItemsCollected(collectedObjects, objectIdents))
                GameMap.Instance.ShowWindow("VolkTrap");
            } 

            if (name == "kolba")
              util.Exec("KolbaPuzzle");

            if (name == "zmeya")
            {
                util.Exec("PoisonPuzzle");
            }
        }
        
        public void enablePugalo()
        {
            // Same lookup-and-execute pattern as multfilm, for the designer method enablePugalo.
            LogicClass mapClassType = LogicSystemManager.Instance.MapClassManager.GetByName("map");
            LogicDesignerMethod method = (LogicDesignerMethod)mapClassType.GetMethodByName("enablePugalo");
            method.Execute(this, new object[0]);
        }
        
        public void enablePugaloScr()
        { 
        }
        
        /// <summary>
        /// Performs a story step without the player doing it. Names other than the three handled do
        /// nothing.
        /// </summary>
        public void Skip(string a_name)
        {
        if (a_name == "mozg")
        {
           util.Say("mozg_finish");
            
            
           // mozg2_0 is shown through ObjectShow(1) and then disabled, but only if it exists as an
           // HOCollected.
           HOCollected mozg2 = Entities.Instance.GetByName("mozg2_0") as HOCollected;
			if (mozg2 != null)
			{
                mozg2.ObjectShow(1);
                mozg2.Enabled = false;
            }
		
        	util.ObjectEnable("badtree_0");
        	util.StrikeoutNote("f1"); 
		
        string[] mozg1 = { "brusok01_0", "brusok02_0", "brusok03_0", "brusok04_0", "brusok05_0", "brusok06_0", "mozg1_0" };
		// Every puzzle piece is disabled; after the loop, only mozg1_0 is also hidden.
		foreach (string ident in mozg1)
        {
        	util.ObjectDisable(ident);
        }
        
        util.ObjectHide("mozg1_0");
        GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_0");
        util.Exec("Skip hide");
        util.ObjectShow("Question_Tree");
        util.StepProgress();
        util.AvatarHelp("speak_tree");
        }
	
        else if (a_name == "oblako")
        {
			string[] Fires = {"Fakel01_0", "Fakel02_0", "Fakel03_0", "Fakel04_0"};
            foreach (string fin in Fires)
            {
                // Makes each torch's attached object aliased Fire visible, skipping torches that
                // are missing or have no such attachment.
                HOCollected fir = Entities.Instance.GetByName(fin) as HOCollected;
				if (fir != null)
				{
					MapObjectAttachedObject attachedObject = fir.GetAttachedObjectByAlias("Fire");
					if (attachedObject != null)
						attachedObject.Visible = true;
				}
            }

	    util.StrikeoutNotes("q");
            util.RemoveNotes("q");
	    util.Exec("Skip hide");
	    GameMap.Instance.AddScreenMessage("CloseOblakoWindow");
            util.ObjectDisable("Oblako_0");
	    util.ObjectDisable("totem_0");
	    // Each torch gets status 2. The n, p, q and r groups are struck out before being removed.
	    util.ObjectSetStatus("Fakel01_0", 2);
	    util.ObjectSetStatus("Fakel02_0", 2);
	    util.ObjectSetStatus("Fakel03_0", 2);
	    util.ObjectSetStatus("Fakel04_0", 2);
	    util.StrikeoutNotes("n"); 
	    util.StrikeoutNotes("p"); 
	    util.StrikeoutNotes("q");
	    util.StrikeoutNotes("r");
   	    util.RemoveNotes("n");
	    util.RemoveNotes("p");
	    util.RemoveNotes("q");
	    util.RemoveNotes("r");
            util.StepProgress();

        util.ObjectEnable("badtree_0");
	    util.ObjectShow("Question_Tree");
        util.AvatarHelp("speak_tree");
	}

        else if (a_name == "chickens")
        {
		string[] objectIdents = 
		{
		  "Petyh_0",
		  "Chicken_0",
		  "Chicken_1",
          "Chicken_2",
		  "Chicken_3",
          "Chicken_4",
		  "Chicken_5",
          "Chicken_6",
		  "Chicken_7",
		  "Chicken_8"
		};
		// StepProgress sits inside the loop, so this branch steps progress ten times, once per
		// bird.
		foreach (string ident in objectIdents)
        {
		  util.ObjectDisable(ident);
		  util.ObjectHide(ident);
		  util.StepProgress();
		}

        // Restores the camera, removes the wb bird notes, strikes out wa0 and shows the scarecrow,
        // as wolf4c does.
        GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_0,2");
        util.Exec("Skip hide");
		util.RemoveNotes("wb");
		util.StrikeoutNote("wa0");
		util.ObjectEnable("Pugalo_sc_0");
		util.ObjectShow("Question_Pugalo");
        util.AvatarHelp("speak_pugalo");
        }
}
    }
}
