/*
 * Drives the level's story from map events. On a fresh map load it adds the two header notes.
 * Afterwards each closed dialog or finished puzzle, identified by name in DialogClosed, advances
 * progress and enables the next thing to find. It also updates notes, inventory pictures and the
 * help hint, and sets the UFO status to a rising value (2, 4, 6, 8, 10, 11). Dialogs chain:
 * closing king1a_me opens king1b, closing tarelka6 enables the flashlight, and closing tarelka7
 * runs the designer method mult.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	using Engine;
	using Engine.EntitySystem;
	using Engine.EntitySystem.LogicSystem;
	using Engine.FileSystem;
	using Engine.MapSystem;
	using Engine.MathEx;
	using Engine.Renderer;
	using Engine.Sound;
	using Engine.UISystem;
	using GameEntities;
	using Engine.MapSystem;
	using GameCommon;
	using GameEntities.TourPoints;

	public class MapLogic : LogicEntityObject
	{
		GameMap __ownerEntity;
		/// <summary>
		/// Both event handlers forward only while a LogicSystemManager instance exists.
		/// </summary>
		public MapLogic( GameMap ownerEntity ) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.PostCreated += delegate(Entity __entity, bool loaded) { if (LogicSystemManager.Instance != null) PostCreated( loaded);};
			ownerEntity.DialogClosed += delegate(GameMap __entity, string name) { if (LogicSystemManager.Instance != null) DialogClosed( name);};
		}

		public new GameEntities.GameMap Owner { get { return __ownerEntity; } }

		public void PostCreated(bool loaded)
		{
			// Skipped when a saved world is loaded, so the header notes are only added on a fresh
			// map load.
			if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World) return;
			
			GameMap.Instance.AddNote("0", LanguageManager.Instance.Translate("UI","Find:"), GameUtil.BigSize, GameUtil.Black);
			GameMap.Instance.AddNote("00", LanguageManager.Instance.Translate("UI", "Line"), GameUtil.SmallSize, GameUtil.Black);
		}

		public void DialogClosed(string name)
		{
			// Only the two king branches form an if/else chain; the rest are separate ifs, and
			// since each compares against a different name, at most one branch runs per call.
			if (name == "king1a_me")
			{
				GameUtil.SayNPC("king", "king1b");
			}
			else if (name == "king1b")
			{
				GameUtil.StepProgress();
				GameUtil.ObjectEnable("l11_Neft_0");
				GameUtil.ObjectHide("King");
				// Keys a1 to a3 start with "a", and the BenzobakPuzzleComplete branch clears them
				// together with RemoveNotes("a").
				GameUtil.AddSmallNote("a1", "fuel_ufo");
				GameUtil.AddSmallNote("a2", "\n");
				string[] objList = {"l11_Neft_0"};
				// A one-item list, so the note reads "1 x" with the translated neft text until
				// l11_Neft_0 is collected and is then struck out.
				GameUtil.AddSmallNote("a3", "neft", objList);
				GameUtil.ObjectShow("Question_l11_Neft_0");
				GameUtil.AvatarHelp("find_neft");
			}
			if (name == "tarelka1")
			{
				GameUtil.StepProgress();
				// Добавить заметки
				string[] subjList = {
					"l11_Otmichka01_0",
					"l11_Otmichka02_0",
					"l11_Otmichka03_0",
					"l11_Otmichka04_0",
					"l11_Otmichka05_0"};
				// Items are enabled before the note counts them; in EasyMode the 5 lock picks need
				// 3.
				GameUtil.EnableItemsToCollected(subjList);
				if (GameMap.Instance.EasyMode)
					GameUtil.AddSmallNoteEasyMode("a4", "otmichka", subjList);
				else
					GameUtil.AddSmallNote("a4", "otmichka", subjList);
			}


			if (name == "BenzobakPuzzleComplete")
			{
				GameUtil.StepProgress();
				GameMap.Instance.AddScreenMessage("inv_remove:keys.png");
				GameUtil.ObjectEnable("l11_Box05_0");
				GameUtil.StrikeoutNote("a1");
				GameUtil.RemoveNotes("a");
				GameUtil.ObjectDisable("UFO");
				GameUtil.ObjectSetStatus("UFO", 2);
				GameUtil.AvatarHelp("find_oxygene");
			}

			if (name == "tarelka2")
			{
				GameUtil.StepProgress();
				string[] subjList = {
					"l11_Domkrat_0",
					"l11_Manometr_0",
					"l11_Nasos_0",
					"l11_Tryba_0",
					"l11_Kluch_0"};
				GameUtil.EnableItemsToCollected(subjList);
				// Unlike tarelka1 and tarelka3, this stage shows its items as pic_add screen
				// pictures instead of a counted note.
				GameMap.Instance.AddScreenMessage("pic_add:nasos.png, 106, 180, 1");
				GameMap.Instance.AddScreenMessage("pic_add:domkrat.png, 112, 255, 1");
				GameMap.Instance.AddScreenMessage("pic_add:shkang.png, 99, 335, 1");
				GameMap.Instance.AddScreenMessage("pic_add:klych.png, 104, 373, 1");
				GameMap.Instance.AddScreenMessage("pic_add:manometr.png, 96, 419, 1");
			}
			if (name == "KislorodPuzzleComplete")
			{
				GameUtil.StepProgress();
				GameMap.Instance.AddScreenMessage("inv_remove:shtyki.png");
				GameUtil.ObjectEnable("l11_Map_0");
				GameUtil.ObjectDisable("UFO");
				GameUtil.ObjectSetStatus("UFO", 4);
				GameUtil.AvatarHelp("find_map");
			}

			if (name == "tarelka3")
			{
				GameUtil.StepProgress();
				string[] subjList = {
					"l11_Lamp01_0", "l11_Lamp02_0", "l11_Lamp03_0",
					"l11_Lamp04_0", "l11_Lamp05_0", "l11_Lamp06_0", "l11_Lamp07_0",
					"l11_Lamp08_0", "l11_Lamp09_0", "l11_Lamp10_0", "l11_Lamp11_0", "l11_Lamp12_0" };

				// Twelve lamps, so EasyMode needs 6 of them.
				GameUtil.EnableItemsToCollected(subjList);
				GameUtil.AddSmallNote("b1", "lamp_ufo");
				GameUtil.AddSmallNote("b2", "\n");
				if (GameMap.Instance.EasyMode)
					GameUtil.AddSmallNoteEasyMode("b3", "lamp", subjList);
				else
					GameUtil.AddSmallNote("b3", "lamp", subjList);
			}

			if (name == "MikroshemaPuzzleComplete")
			{
				GameUtil.StepProgress();
				GameMap.Instance.AddScreenMessage("inv_remove:lamp.png");
				GameUtil.ObjectEnable("l11_Kompas_0");
				GameUtil.ObjectDisable("UFO");
				GameUtil.ObjectSetStatus("UFO", 6);
				GameUtil.StrikeoutNote("b1");
				GameUtil.RemoveNotes("b");
				GameUtil.AvatarHelp("find_kompas");
			}

			if (name == "MikroshemaPuzzleReset")
			{
				// Reopens the puzzle GUI through the console command.
				GameUtil.Exec("ElPuzzle MikroshemaPuzzle.gui");
			}

			if (name == "tarelka4")
			{
				GameUtil.StepProgress();
				string[] subjList = {
					"l11_Provoda01_0",
					"l11_Provoda02_0",
					"l11_Provoda03_0",
					"l11_Provoda04_0",
					"l11_Provoda05_0",
					"l11_Lenta01_0",
					"l11_Lenta02_0",
					"l11_Voltmetr_0"};
				GameUtil.EnableItemsToCollected(subjList);
				GameMap.Instance.AddScreenMessage("pic_add:voltmetr.png, 85, 182, 1");
				GameMap.Instance.AddScreenMessage("pic_add:skotch.png, 85, 242, 1");
				GameMap.Instance.AddScreenMessage("pic_add:provoda.png, 88, 297, 3");
			}
			if (name == "ProvodaPuzzleComplete")
			{
				GameUtil.StepProgress();
				GameMap.Instance.AddScreenMessage("inv_remove:detali.png");
				GameUtil.ObjectEnable("l11_Skafandr_0"); 
				GameUtil.ObjectDisable("UFO");
				GameUtil.ObjectSetStatus("UFO", 8);
				GameUtil.AvatarHelp("find_skafandr");
			}

			if (name == "tarelka5")
			{
				GameUtil.StepProgress();
				string[] subjList = {
					"l11_Otvertka_0",
					"l11_Ploskogubci_0",
					"l11_Nojnici_0",
					"l11_Nitki_0",
					"l11_Drel_0"};
				GameUtil.EnableItemsToCollected(subjList);
				GameMap.Instance.AddScreenMessage("pic_add:otvertka.png, 86, 296, 1");
				GameMap.Instance.AddScreenMessage("pic_add:nojnici.png, 85, 394, 1");
				GameMap.Instance.AddScreenMessage("pic_add:ploskogybci.png, 78, 344, 1");
				GameMap.Instance.AddScreenMessage("pic_add:nitki.png, 89, 183, 1");
				GameMap.Instance.AddScreenMessage("pic_add:drel.png, 79, 242, 1");
			}
			if (name == "KosmonaftPuzzleComplete")
			{
				GameUtil.StepProgress();
				GameMap.Instance.AddScreenMessage("inv_remove:tools2.png");
				GameUtil.ObjectDisable("UFO");
				GameUtil.ObjectSetStatus("UFO", 10);
				// The flashlight item is not enabled here but only when this tarelka6 dialog
				// closes, in the branch below.
				GameUtil.Say("tarelka6");
				GameUtil.AvatarHelp("find_fonar");
				GameUtil.AddSmallNote("f1", "look_UFO");
				GameUtil.AddSmallNote("f2", "\n");
				GameUtil.AddSmallNote("f3", "fonarik");
			}
			if (name == "tarelka6")
			{
				GameUtil.ObjectEnable("l11_Fonarik_0"); 
			}
			
			if (name == "NightPuzzleComplete")
			{
				GameUtil.StepProgress();
				GameUtil.ObjectDisable("UFO");
				GameUtil.ObjectSetStatus("UFO", 11);
				GameMap.Instance.AddScreenMessage("inv_remove:fonarik.png");
				GameUtil.Say("tarelka7");
				GameUtil.StrikeoutNote("f1");
			}

			if (name == "tarelka7")
			{
				// Closing the last dialog hands control to the designer-side mult method.
				mult();
			}
		}
		
		public void mult()
		{
			// Looks up the designer method "mult" on the logic class "MapLogic"; if either name is
			// missing, the call fails with a null reference.
			LogicClass map = LogicSystemManager.Instance.MapClassManager.GetByName("MapLogic");
			LogicDesignerMethod m = map.GetMethodByName("mult") as LogicDesignerMethod;
			m.Execute( this, new object[0]);
		}

		public void loadNextLevel()
		{
			// Asks the UI through a NeedMapLoad screen message to load the next map by its path.
			GameMap.Instance.AddScreenMessage("NeedMapLoad:Maps\\Level12\\Map.map");
		}

	}
}
