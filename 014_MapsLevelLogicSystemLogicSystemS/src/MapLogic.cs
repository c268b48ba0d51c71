/*
 * Runs the quest script for one map: each closed dialog, completed puzzle or skip command moves
 * the story forward. The constructor hooks the map's DialogClosed, PostCreated and Skip events,
 * and those hooks call the public methods of the same names. DialogClosed is keyed on dialog name,
 * and the names form chains: a closed "…a_me" line opens the NPC's "…b" reply, and a closed reply
 * calls StepProgress, enables the next objects and writes task notes. The per-item classes in the
 * other files start these chains from clicks, and testParus and testPolomki check when a group of
 * items is complete. Entities are found by name, so the names here must match the map and the
 * other classes.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class MapLogic : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		/// <summary>
		/// The map whose events drive this logic, set once in the constructor and returned by
		/// Owner.
		/// </summary>
		private GameEntities.GameMap __ownerEntity;

		public MapLogic(GameEntities.GameMap ownerEntity)
			: base((Engine.EntitySystem.Entity)ownerEntity)
		{
			__ownerEntity = ownerEntity;
			// Each hook passes the event on only while LogicSystemManager.Instance exists, so
			// events raised without a manager are ignored.
			ownerEntity.DialogClosed += delegate(GameEntities.GameMap __entity, string name)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					DialogClosed(name);
				}
			};
			((Engine.EntitySystem.Entity)ownerEntity).PostCreated += delegate(Engine.EntitySystem.Entity __entity, bool loaded)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					PostCreated(loaded);
				}
			};
			ownerEntity.Skip += delegate(GameEntities.GameMap __entity, string a_name)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					Skip(a_name);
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
		/// Every block compares name against a different literal, so at most one block runs per
		/// call, even though the chains use separate if statements. Example: capitan Click says
		/// "capitan1a_me"; closing it calls SayNPC("capitan", "capitan1b"); closing that runs
		/// StepProgress, enables Pirat_6 and adds notes a_0 and a_1.
		/// </summary>
		public void DialogClosed(string name)
		{
			if (name == "capitan1a_me")
			{
				GameUtil.SayNPC("capitan", "capitan1b");
			}
			else if (name == "capitan1b")
			{
				GameUtil.StepProgress();
				GameUtil.ObjectEnable("Pirat_6");
				// Note a_0 stays until capitan Click at Status 1 strikes it out.
				GameUtil.AddMiddleNote("a_0", "suppress_rebellion");
				GameUtil.AddMiddleNote("a_1", "\n");
				GameUtil.AvatarHelp("speak_pirat");
			}
			if (name == "pirat1a_me")
			{
				GameUtil.SayNPC("pirat", "pirat1b");
			}
			else if (name == "pirat1b")
			{
				GameUtil.StepProgress();
				// This list must match the itemsList in RumItem.Click, which checks completion and
				// rebuilds note b2 from its own copy.
				string[] array = new string[10]
				{
					"l7_Rum01_0",
					"l7_Rum02_0",
					"l7_Rum03_0",
					"l7_Rum04_0",
					"l7_Rum05_0",
					"l7_Rum06_0",
					"l7_Rum07_0",
					"l7_Rum08_0",
					"l7_Rum09_0",
					"l7_Rum10_0"
				};
				GameUtil.EnableItemsToCollected(array);
				GameUtil.AddSmallNote("b1", "find_rum");
				GameUtil.AddSmallNote("b19", "\n");
				// The easy-mode choice must match RumItem, which uses AddSmallNoteEasyMode and the
				// easy-mode completion check when EasyMode is set.
				if (GameEntities.GameMap.Instance.EasyMode)
				{
					GameUtil.AddSmallNoteEasyMode("b2", "Rum", array);
				}
				else
				{
					GameUtil.AddSmallNote("b2", "Rum", array);
				}
				GameUtil.AvatarHelp("find_rum");
			}
			// Dialogs ending in "a" without "_me" are spoken by the NPC when the right inventory
			// item is used, such as "pirat2a" from pirat Click. Closing one enables the next
			// pirate.
			if (name == "pirat2a")
			{
				GameUtil.ObjectEnable("Pirat_5");
				GameUtil.StepProgress();
				GameUtil.AvatarHelp("speak_pirat");
			}
			if (name == "pirat3a_me")
			{
				GameUtil.SayNPC("pirat", "pirat3b");
			}
			else if (name == "pirat3b")
			{
				GameUtil.StepProgress();
				// These arrays repeat the ones in instruments.Click, which rebuilds notes c2 to
				// c24 after every pickup, so both copies must list the same names.
				string[] array = new string[7]
				{
					"l7_Binokl_0",
					"l7_Teleskop_0",
					"l7_Ochki_0",
					"l7_Krug01_0",
					"l7_Krug02_0",
					"l7_Krug03_0",
					"l7_Yakor_0"
				};
				string[] telescope_parts = new string[1]
				{
					"l7_Binokl_0"
				};
				string[] tube_parts = new string[1]
				{
					"l7_Teleskop_0"
				};
				string[] binocular_parts = new string[1]
				{
					"l7_Ochki_0"
				};
				string[] circle_parts = new string[3]
				{
					"l7_Krug01_0",
					"l7_Krug02_0",
					"l7_Krug03_0"
				};
				string[] anchor_parts = new string[1]
				{
					"l7_Yakor_0"
				};
				GameUtil.EnableItemsToCollected(array);
				GameUtil.AddSmallNote("c1", "find_items");
				GameUtil.AddSmallNote("c19", "\n");
				GameUtil.AddSmallNote("c2", "Binokl", telescope_parts);
				GameUtil.AddSmallNote("c21", "Teleskop", tube_parts);
				GameUtil.AddSmallNote("c22", "Ochki", binocular_parts);
				GameUtil.AddSmallNote("c23", "Krug", circle_parts);
				GameUtil.AddSmallNote("c24", "Yakor", anchor_parts);
				GameUtil.AvatarHelp("find_tools");
			}
			if (name == "pirat4a")
			{
				GameUtil.ObjectEnable("Pirat_0");
				GameUtil.StepProgress();
				GameUtil.AvatarHelp("speak_pirat");
			}
			if (name == "pirat5a_me")
			{
				GameUtil.SayNPC("pirat", "pirat5b");
			}
			else if (name == "pirat5b")
			{
				GameUtil.StepProgress();
				string[] array = new string[7]
				{
					"l7_Banan01_0",
					"l7_Banan02_0",
					"l7_Banan03_0",
					"l7_Banan04_0",
					"l7_Banan05_0",
					"l7_Banan06_0",
					"l7_Banan07_0"
				};
				// array2 only fills the "Monkey" note. Only the bananas in array are made
				// collectable.
				string[] array2 = new string[7]
				{
					"GorillaBig_0",
					"GorillaBig_1",
					"GorillaBig_2",
					"GorillaSmall_0",
					"GorillaSmall_1",
					"GorillaSmall_2",
					"l7_Gorilla03_0"
				};
				GameUtil.EnableItemsToCollected(array);
				GameUtil.AddSmallNote("d1", "take_monkey");
				GameUtil.AddSmallNote("d19", "\n");
				GameUtil.AddSmallNote("d2", "Banan", array);
				GameUtil.AddSmallNote("d21", "Monkey", array2);
				GameUtil.AvatarHelp("take_monkey");
			}
			if (name == "pirat6a")
			{
				GameUtil.ObjectEnable("Pirat_4");
				GameUtil.StepProgress();
				GameUtil.AvatarHelp("speak_pirat");
			}
			if (name == "pirat7a_me")
			{
				GameUtil.SayNPC("pirat", "pirat7b");
			}
			else if (name == "pirat7b")
			{
				GameUtil.StepProgress();
				// Only the first box is enabled here. Note e2 lists all five, and
				// Skip("katapulta1") later disables and hides all five.
				GameUtil.ObjectEnable("l7_Yashik1_0");
				GameEntities.GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_Katapult1");
				GameUtil.Exec("Skip katapulta1");
				GameUtil.AddSmallNote("e1", "send_box");
				GameUtil.AddSmallNote("e19", "\n");
				string[] array3 = new string[5]
				{
					"l7_Yashik1_0",
					"l7_Yashik2_0",
					"l7_Yashik3_0",
					"l7_Yashik4_0",
					"l7_Yashik5_0"
				};
				GameUtil.AddSmallNote("e2", "Box", array3);
				GameUtil.AvatarHelp("send_box");
			}
			if (name == "pirat8a")
			{
				GameUtil.ObjectEnable("Pirat_2");
				GameUtil.StepProgress();
				GameUtil.AvatarHelp("speak_pirat");
			}
			if (name == "pirat9a_me")
			{
				GameUtil.SayNPC("pirat", "pirat9b");
			}
			else if (name == "pirat9b")
			{
				GameUtil.StepProgress();
				GameUtil.ObjectEnable("l7_Pickture_0");
				GameUtil.AddSmallNote("f1", "place_items");
				GameUtil.AddSmallNote("f19", "\n");
				string[] array4 = new string[1]
				{
					"l7_Pickture_0"
				};
				GameUtil.AddSmallNote("f2", "Picture", array4);
				GameUtil.AvatarHelp("do_molbert");
			}
			// Pirat_2 is enabled again and its question marker is shown, so the player can speak
			// to that pirate after the puzzle.
			if (name == "KartinaPuzzleComplete")
			{
				GameUtil.ObjectEnable("Pirat_2");
				GameUtil.ObjectShow("Question_Pirat_2");
				GameUtil.ObjectDisable("l7_Pickture_0");
				GameUtil.StepProgress();
				GameUtil.StrikeoutNote("f2");
				GameUtil.AvatarHelp("speak_pirat");
			}
			if (name == "pirat10a")
			{
				GameUtil.ObjectEnable("Pirat_1");
				GameUtil.StepProgress();
				GameUtil.AvatarHelp("speak_pirat");
			}
			if (name == "pirat11a_me")
			{
				GameUtil.SayNPC("pirat", "pirat11b");
			}
			else if (name == "pirat11b")
			{
				GameUtil.StepProgress();
				string[] array = new string[3]
				{
					"l7_Parus1_0",
					"l7_Parus2_0",
					"l7_Parus3_0"
				};
				GameUtil.EnableItemsToCollected(array);
				GameUtil.AddSmallNote("g1", "fix_parus");
				GameUtil.AddSmallNote("g19", "\n");
				GameUtil.AddSmallNote("g2", "Parus", array);
				GameUtil.AvatarHelp("do_parus");
			}
			// The three Parus blocks differ only in the entity name. Each marks its piece
			// collected and disabled, then calls testParus, so the puzzles can be finished in any
			// order.
			if (name == "Parus1PuzzleComplete")
			{
				// The "as" cast gives null for a missing entity or one of another type.
				// StepProgress and testParus still run in that case.
				GameEntities.HOCollected hOCollected = Engine.EntitySystem.Entities.Instance.GetByName("l7_Parus1_0") as GameEntities.HOCollected;
				if (hOCollected != null)
				{
					hOCollected.Collected = true;
					hOCollected.Enabled = false;
				}
				GameUtil.StepProgress();
				testParus();
			}
			if (name == "Parus2PuzzleComplete")
			{
				GameEntities.HOCollected hOCollected2 = Engine.EntitySystem.Entities.Instance.GetByName("l7_Parus2_0") as GameEntities.HOCollected;
				if (hOCollected2 != null)
				{
					hOCollected2.Collected = true;
					hOCollected2.Enabled = false;
				}
				GameUtil.StepProgress();
				testParus();
			}
			if (name == "Parus3PuzzleComplete")
			{
				GameEntities.HOCollected hOCollected3 = Engine.EntitySystem.Entities.Instance.GetByName("l7_Parus3_0") as GameEntities.HOCollected;
				if (hOCollected3 != null)
				{
					hOCollected3.Collected = true;
					hOCollected3.Enabled = false;
				}
				GameUtil.StepProgress();
				testParus();
			}
			if (name == "pirat12a")
			{
				GameUtil.ObjectEnable("Pirat_3");
				GameUtil.StepProgress();
				GameUtil.AvatarHelp("speak_pirat");
			}
			// This chain has four steps: pirat13a_me, NPC pirat13b, player pirat13b_me, then NPC
			// pirat13c.
			if (name == "pirat13a_me")
			{
				GameUtil.SayNPC("pirat", "pirat13b");
			}
			else if (name == "pirat13b")
			{
				GameUtil.Say("pirat13b_me");
			}
			else if (name == "pirat13b_me")
			{
				GameUtil.SayNPC("pirat", "pirat13c");
			}
			else if (name == "pirat13c")
			{
				GameUtil.StepProgress();
				GameEntities.GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_Katapult2");
				GameUtil.Exec("Skip katapulta2");
				GameUtil.AddSmallNote("h1", "send_pirat");
				GameUtil.AddSmallNote("h19", "\n");
				GameUtil.AvatarHelp("send_pirat");
				GameUtil.ObjectHide("Katapulta_0");
				// The old Katapulta_0 is renamed before it dies so that Katapulta_1 can take the
				// name Katapulta_0. The GetByName call below then finds the new object.
				GameUtil.ObjectRename("Katapulta_0", "Katapulta_temp");
				GameUtil.ObjectDie("Katapulta_temp");
				GameUtil.ObjectShow("Katapulta_1");
				GameUtil.ObjectRename("Katapulta_1", "Katapulta_0");
				// These are direct casts, so an entity of another type throws InvalidCastException
				// instead of failing the null check.
				GameEntities.HOKatapulta hOKatapulta = (GameEntities.HOKatapulta)Engine.EntitySystem.Entities.Instance.GetByName("Katapulta_0");
				GameEntities.HOCollected hOCollected4 = (GameEntities.HOCollected)Engine.EntitySystem.Entities.Instance.GetByName("Pirat_3");
				// Pirat_3 is attached only if the new catapult is still at Status 0. Pirat_3 is
				// then set to Status 1, and Skip("katapulta2") later removes it.
				if (hOKatapulta != null && hOKatapulta.Status == 0 && hOCollected4 != null)
				{
					((pirat7)((Engine.EntitySystem.Entity)hOCollected4).LogicObject).AttachToKatapulta();
					hOCollected4.Enabled = false;
					hOCollected4.Status = 1;
				}
			}
			if (name == "capitan2a_me")
			{
				GameUtil.SayNPC("capitan", "capitan2b");
			}
			else if (name == "capitan2b")
			{
				GameUtil.StepProgress();
				GameUtil.ObjectEnable("l7_Dvigatel_0");
				GameUtil.ObjectEnable("l7_Pushka_0");
				GameUtil.ObjectEnable("l7_shturval_0");
				GameUtil.AvatarHelp("repair_items");
				GameUtil.AddSmallNote("i1", "repair_items");
				GameUtil.AddSmallNote("i19", "\n");
				// Each black note is struck out by its own puzzle-complete block below.
				GameUtil.AddSmallBlackNote("i2", "Pushka", 1);
				GameUtil.AddSmallBlackNote("i21", "Shturval", 1);
				GameUtil.AddSmallBlackNote("i22", "Dvigatel", 1);
			}
			// Each repair block strikes its own note (Pushka i2, Shturval i21, Dvigatel i22) and
			// then calls testPolomki.
			if (name == "PushkaPuzzleComplete")
			{
				GameEntities.HOCollected hOCollected5 = Engine.EntitySystem.Entities.Instance.GetByName("l7_Pushka_0") as GameEntities.HOCollected;
				if (hOCollected5 != null)
				{
					hOCollected5.Collected = true;
					hOCollected5.Enabled = false;
				}
				GameUtil.StepProgress();
				GameUtil.StrikeoutNote("i2");
				testPolomki();
			}
			if (name == "ShturvalPuzzleComplete")
			{
				GameEntities.HOCollected hOCollected6 = Engine.EntitySystem.Entities.Instance.GetByName("l7_shturval_0") as GameEntities.HOCollected;
				if (hOCollected6 != null)
				{
					hOCollected6.Collected = true;
					hOCollected6.Enabled = false;
				}
				GameUtil.StepProgress();
				GameUtil.StrikeoutNote("i21");
				testPolomki();
			}
			if (name == "DvigatelPuzzleComplete")
			{
				GameEntities.HOCollected hOCollected7 = Engine.EntitySystem.Entities.Instance.GetByName("l7_Dvigatel_0") as GameEntities.HOCollected;
				if (hOCollected7 != null)
				{
					hOCollected7.Collected = true;
					hOCollected7.Enabled = false;
				}
				GameUtil.StepProgress();
				GameUtil.StrikeoutNote("i22");
				testPolomki();
			}
			if (name == "capitan3a_me")
			{
				GameUtil.SayNPC("capitan", "capitan3b");
			}
			else if (name == "capitan3b")
			{
				GameUtil.StepProgress();
				GameUtil.ObjectEnable("l7_pogreb_0");
				GameUtil.AddSmallNote("j1", "go_trum");
				GameUtil.AddSmallNote("j19", "\n");
				GameUtil.AvatarHelp("go_trum");
			}
		}

		/// <summary>
		/// Called after each Parus puzzle. Note g2 is rebuilt on every call so it shows the latest
		/// pieces. Only when IsAllItemsCollected is true for all three pieces, with Pirat_1 as the
		/// second list, does it point the player back to that pirate.
		/// </summary>
		public void testParus()
		{
			string[] array = new string[3]
			{
				"l7_Parus1_0",
				"l7_Parus2_0",
				"l7_Parus3_0"
			};
			string[] collectiblesList = new string[1]
			{
				"Pirat_1"
			};
			GameUtil.AddSmallNote("g2", "Parus", array);
			if (GameUtil.IsAllItemsCollected(array, collectiblesList))
			{
				GameUtil.AvatarHelp("speak_pirat");
				GameUtil.ObjectShow("Question_Pirat_1");
			}
		}

		/// <summary>
		/// The "0" and "00" header notes are added only when SerializationMode is not World.
		/// </summary>
		public void PostCreated(bool loaded)
		{
			if (Engine.EntitySystem.EntitySystemWorld.Instance.SerializationMode != Engine.EntitySystem.SerializationModes.World)
			{
				GameEntities.GameMap.Instance.AddNote("0", Engine.LanguageManager.Instance.Translate("UI", "Find:"), GameUtil.BigSize, GameUtil.Black);
				GameEntities.GameMap.Instance.AddNote("00", Engine.LanguageManager.Instance.Translate("UI", "Line"), GameUtil.SmallSize, GameUtil.Black);
			}
		}

		/// <summary>
		/// Called after each repair puzzle. When all three repaired items pass IsAllItemsCollected
		/// with Capitan_0 as the second list, the captain's question marker appears.
		/// </summary>
		public void testPolomki()
		{
			string[] itemsList = new string[3]
			{
				"l7_Dvigatel_0",
				"l7_Pushka_0",
				"l7_shturval_0"
			};
			string[] collectiblesList = new string[1]
			{
				"Capitan_0"
			};
			if (GameUtil.IsAllItemsCollected(itemsList, collectiblesList))
			{
				GameUtil.AvatarHelp("speak_capitan");
				GameUtil.ObjectShow("Question_Capitan_0");
			}
		}

		/// <summary>
		/// Each branch resets the camera to MapCameraCurve_MainCamera, closes the catapult window
		/// and runs "Skip hide". Any name other than "katapulta1" or "katapulta2" does nothing.
		/// </summary>
		public void Skip(string a_name)
		{
			if (a_name == "katapulta1")
			{
				string[] array = new string[5]
				{
					"l7_Yashik1_0",
					"l7_Yashik2_0",
					"l7_Yashik3_0",
					"l7_Yashik4_0",
					"l7_Yashik5_0"
				};
				// All five boxes are disabled and hidden, including any the player did not send.
				for (int i = 0; i < array.Length; i++)
				{
					string name = array[i];
					GameUtil.ObjectDisable(name);
					GameUtil.ObjectHide(name);
				}
				GameUtil.ObjectDisable("Katapulta_0");
				GameEntities.GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_MainCamera");
				GameEntities.GameMap.Instance.AddScreenMessage("CloseKatapultaWindow");
				GameUtil.AvatarHelp("speak_pirat");
				GameUtil.ObjectShow("Question_Pirat_4");
				GameUtil.ObjectEnable("Pirat_4");
				GameUtil.Exec("Skip hide");
				GameUtil.StrikeoutNotes("e");
				// The "Yadro" object is read from the attachment first, then detached from the
				// catapult, and only then killed.
				GameEntities.HOKatapulta hOKatapulta = (GameEntities.HOKatapulta)Engine.EntitySystem.Entities.Instance.GetByName("Katapulta_0");
				if (hOKatapulta != null)
				{
					Engine.MapSystem.MapObjectAttachedMapObject mapObjectAttachedMapObject = ((Engine.MapSystem.MapObject)hOKatapulta).GetAttachedObjectByAlias("Yadro") as Engine.MapSystem.MapObjectAttachedMapObject;
					if (mapObjectAttachedMapObject != null)
					{
						GameEntities.HOCollected hOCollected = mapObjectAttachedMapObject.MapObject as GameEntities.HOCollected;
						((Engine.MapSystem.MapObject)hOKatapulta).Detach(mapObjectAttachedMapObject);
						if (hOCollected != null)
						{
							((GameEntities.Dynamic)hOCollected).Die();
						}
					}
				}
			}
			if (a_name == "katapulta2")
			{
				GameEntities.GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_MainCamera");
				GameEntities.GameMap.Instance.AddScreenMessage("CloseKatapultaWindow");
				GameUtil.Exec("Skip hide");
				GameUtil.ObjectDisable("Katapulta_0");
				GameUtil.ObjectDisable("Katapulta_1");
				GameUtil.ObjectEnable("Capitan_0");
				GameUtil.ObjectHideAttachedObject("Katapulta_0", "Yadro");
				// Renaming to Katapulta_2 frees the name Katapulta_0 after this stage.
				GameUtil.ObjectRename("Katapulta_0", "Katapulta_2");
				// Capitan_0 is set to Status 1, so its next click takes the capitan Click branch
				// that says "capitan2a_me".
				GameUtil.ObjectSetStatus("Capitan_0", 1);
				GameUtil.StepProgress();
				GameUtil.StrikeoutNote("h1");
				GameUtil.ObjectHide("Pirat_3");
				GameUtil.ObjectDisable("Pirat_3");
				// Pirat_3 is hidden and disabled first. Its timer is then removed and Status set
				// to 10 before Die is called.
				GameEntities.HOCollected hOCollected = Engine.EntitySystem.Entities.Instance.GetByName("Pirat_3") as GameEntities.HOCollected;
				if (hOCollected != null)
				{
					((Engine.EntitySystem.Entity)hOCollected).RemoveTimer();
					hOCollected.Status = 10;
					((GameEntities.Dynamic)hOCollected).Die();
				}
			}
		}
	}
}
