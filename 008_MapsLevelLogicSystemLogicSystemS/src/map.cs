/*
 * Runs the level's quest flow from three map events: a dialog closing, the map finishing creation,
 * and a quest skip. DialogClosed matches the name of the closed dialog. For each stage it enables
 * the pickups or writes the note lines, and the pickup scripts later update those lines by the
 * same keys. Fruit uses "11" to "14", tools use "a11" to "a17", and watermelons use "a11".
 * PostCreated adds the header notes "0" and "00" when the map is not loaded for the editor. Skip
 * finishes the "kran", "katapulta" or "budka" stage directly. Each handler is reached only while a
 * LogicSystemManager instance exists.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class map : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.GameMap __ownerEntity;

		public map(GameEntities.GameMap ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.DialogClosed += (__entity, name) =>
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					DialogClosed(name);
			};
			ownerEntity.PostCreated += (__entity, loaded) =>
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					PostCreated(loaded);
			};
			ownerEntity.Skip += (__entity, a_name) =>
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					Skip(a_name);
			};
		}

		public GameEntities.GameMap Owner
		{
			get { return __ownerEntity; }
		}

		public void DialogClosed(string name)
		{
			// These are the same nineteen names as parts in fruits.cs. They are enabled only in
			// the "think_about_ludvig" branch below, so fruit clicks in normal mode do nothing
			// before that dialog closes.
			string[] items = new string[]
			{
				"Aple01",
				"Aple02",
				"Aple03",
				"Aple04",
				"Aple05",
				"Aple06",
				"Aple07",
				"Aple08",
				"Aple09",
				"Aple10",
				"Aple11",
				"Aple14",
				"Tikva-1",
				"Tikva-2",
				"Tikva-3",
				"Tikva-4",
				"Kapusta-1",
				"Kapusta-2",
				"Dina-1"
			};

			// Every stage test is a separate if rather than else-if, so each name is checked
			// against all of them. A name that matches none falls through with no effect.
			if ((name == "DialogLetter") || (name == "DialogLetterComplete"))
			{
				// Показали первый диалог, подумали о людвиге
				util.Say("Suspicion", "think_about_ludvig");
			}
			// Закрыли через окно диалога про то, что надо подумать о людвиге
			if (name == "think_about_ludvig") // ФРУКТЫ
			{
				foreach (string name_item in items)
				{
					// An entity that is missing, or that is not an HOCollected, gives null from
					// the as cast and is skipped.
					GameEntities.HOCollected balk = Engine.EntitySystem.Entities.Instance.GetByName(name_item) as GameEntities.HOCollected;
					if (balk != null)
					{
						balk.Enabled = true;
					}
				}

				util.Say("find_fruits");

				string[] parts_1 = new string[]
				{
					"Aple01",
					"Aple02",
					"Aple03",
					"Aple04",
					"Aple05",
					"Aple06",
					"Aple07",
					"Aple08",
					"Aple09",
					"Aple10",
					"Aple11",
					"Aple14"
				};
				string[] parts_2 = new string[]
				{
					"Tikva-1",
					"Tikva-2",
					"Tikva-3",
					"Tikva-4"
				};
				string[] parts_3 = new string[]
				{
					"Kapusta-1",
					"Kapusta-2"
				};
				string[] parts_4 = new string[]
				{
					"Dina-1"
				};

				// fruits.cs later edits these keys: it strikes out "01products" and removes the
				// notes under "1". objects1.cs strikes out "2meshok". The entries whose text is
				// "\n" act as spacer lines.
				util.AddSmallNote("01products", "find_products"); // Собрать все объекты
				util.AddSmallNote("01z", "\n");

				// fruits.cs rewrites keys "11" to "14" with the same EasyMode choice between
				// AddSmallNoteEasyMode and AddSmallNote.
				if (GameEntities.GameMap.Instance.EasyMode)
				{
					util.AddSmallNoteEasyMode("11", "Aple", parts_1);
					util.AddSmallNoteEasyMode("12", "Tikva", parts_2);
					util.AddSmallNoteEasyMode("13", "Kapusta", parts_3);
					util.AddSmallNoteEasyMode("14", "Dina", parts_4);
				}
				else
				{
					util.AddSmallNote("11", "Aple", parts_1);
					util.AddSmallNote("12", "Tikva", parts_2);
					util.AddSmallNote("13", "Kapusta", parts_3);
					util.AddSmallNote("14", "Dina", parts_4);
				}

				util.AddSmallNote("15", "\n");

				util.AddSmallNote("2meshok", "find_bag"); // Найти и взять мешок
				util.AddSmallNote("2z", "\n");

				util.AddSmallNote("4onship", "put_bag_on_ship"); // Отнести мешок корабль

				util.AvatarHelp("collect_fruits"); // Подсказка
			}
			// Можно было закрыть диалог со словами Людвига о мешке
			if (name == "me_find_bag")
			{
				string[] parts = new string[]
				{
					"Meshok"
				};

				// Note "30" lists "Meshok", the bag that objects1.cs collects.
				util.AddSmallNote("30", "Meshok", parts); // Собрать все объекты
				util.AddSmallNote("31", "\n");
			}

			// Можно было закрыть диалог со словами Людвига об инструментах
			if (name == "me_find_tools") // ИНСТРУМЕНТЫ
			{
				// objects2.cs rewrites "a11" to "a17" with the same group splits. When the tools
				// are complete, it strikes out "a01" and removes the notes under "a1".
				util.AddSmallNote("a01", "find_tools"); // Собрать все объекты
				util.AddSmallNote("a01z", "\n");

				string[] part_1 = new string[] { "Lypa" };
				string[] part_2 = new string[] { "Karandash-1", "Karandash-2", "Karandash-3", "Karandash-4" };
				string[] part_3 = new string[] { "Topor" };
				string[] part_4 = new string[] { "Lopata" };
				string[] part_5 = new string[] { "Gun" };
				string[] part_6 = new string[] { "Kuvalda-1", "Kuvalda-2", "Kuvalda-3" };
				string[] part_7 = new string[] { "Kyvshin" };

				util.AddSmallNote("a11", "Lypa", part_1);
				util.AddSmallNote("a12", "Karandash", part_2);
				util.AddSmallNote("a13", "Topor", part_3);
				util.AddSmallNote("a14", "Lopata", part_4);
				util.AddSmallNote("a15", "Gun", part_5);
				util.AddSmallNote("a16", "Kuvalda", part_6);
				util.AddSmallNote("a17", "Kyvshin", part_7);
				util.AddSmallNote("a18", "\n");

				util.AddSmallNote("a20", "open_chest");
				util.AddSmallNote("a20z", "\n");

				util.AddSmallNote("a40", "place_tools");
			}

			// Можно было закрыть диалог со словами Людвига об арбузах
			if (name == "me_find_arbuzes")
			{
				// This stage reuses the keys "a01", "a01z", "a11", "a18", "a20", "a20z" and "a40"
				// from the tools stage. objects4.cs rewrites "a11" and, on completion, strikes out
				// "a01" and removes the notes under "a1".
				util.AddSmallNote("a01", "collect_arbuzes"); // Собрать все объекты
				util.AddSmallNote("a01z", "\n");

				string[] part_1 = new string[] { "Arbuz-01", "Arbuz-02", "Arbuz-03", "Arbuz-04", "Arbuz-05", "Arbuz-06", "Arbuz-07" };

				// objects4.cs picks between the easy-mode and normal note calls by the same
				// EasyMode test when it rewrites "a11".
				if (GameEntities.GameMap.Instance.EasyMode)
				{
					util.AddSmallNoteEasyMode("a11", "Arbuz", part_1);
				}
				else
				{
					util.AddSmallNote("a11", "Arbuz", part_1);
				}
				util.AddSmallNote("a18", "\n");

				util.AddSmallNote("a20", "put_arbuzes");
				util.AddSmallNote("a20z", "\n");

				util.AddSmallNote("a40", "make_juice");
				util.AddSmallNote("a40z", "\n");

				util.AddSmallNote("a60", "refuel_ship");
				util.AddSmallNote("a60z", "\n");
			}

			// Можно было закрыть диалог со словами Людвига об овечках
			if (name == "submit_sheeps")
			{
				// The four sheep names are the same entities that Skip("katapulta") hides and
				// kills.
				string[] part_1 = new string[] { "Sheep_0", "Sheep_1", "Sheep_2", "Sheep_3" };
				util.AddSmallNote("a51", "Sheep", part_1);
				util.AddSmallNote("a58", "\n");
			}

			// Можно было закрыть диалог со словами Людвига об соке
			if (name == "juice_ready")
			{
				string[] part_1 = new string[] { "Vedro" };
				util.AddSmallNote("a71", "Vedro", part_1);
				util.AddSmallNote("a78", "\n");
			}

			// Можно было закрыть диалог со словами Людвига о шестерёнках
			if (name == "me_change_gears")
			{
				util.AddSmallNote("b1", "change_gears");
			}

			// Можно было закрыть диалог со словами Людвига о карте и компасе
			if (name == "find_map_and_kompas")
			{
				util.AddSmallNote("c01", "explore_budka"); // Исследовать
				util.AddSmallNote("c01z", "\n");

				util.AddSmallNote("c20", "find_map");
				util.AddSmallNote("c20z", "\n");

				util.AddSmallNote("c40", "find_compas");
				util.AddSmallNote("c40z", "\n");
			}

			// Можно закрыть диалог словами Людвига о скелетах
			if (name == "me_clear_bones")
			{
				// This is the only branch that detaches an object ("Bones" from "Budka_int") and
				// uses AddSmallBlackNote, passing it 1.
				util.DetachObject("Budka_int", "Bones", "bones");
				util.AddSmallBlackNote("c10", "Bones", 1);
				util.AddSmallNote("c19", "\n");
			}
		}

		public void PostCreated(bool loaded)
		{
			// The editor branch is empty on purpose, so the header notes are added only when the
			// map is not loaded for the editor.
			if (Engine.EntitySystem.EntitySystemWorld.Instance.SerializationMode == Engine.EntitySystem.SerializationModes.MapForEditor)
			{

			}
			else
			{
				// Both header texts are looked up in the "UI" translation group and use the shared
				// util size and colour values.
				GameEntities.GameMap.Instance.AddNote("0", Engine.LanguageManager.Instance.Translate("UI", "Find:"), util.BigSize, util.Black);
				GameEntities.GameMap.Instance.AddNote("00", Engine.LanguageManager.Instance.Translate("UI", "Line"), util.SmallSize, util.Black);
			}
		}

		// Заскипали с квеста
		public void Skip(string a_name)
		{
			// Each skip branch finishes its stage by direct calls and ends by posting a screen
			// message that names the window to close. An unknown a_name matches no branch and does
			// nothing.
			if (a_name == "kran")
			{
				// Выключим магнит у крана в загон
				GameEntities.HOCrane crane = Engine.EntitySystem.Entities.Instance.GetByName("Krane") as GameEntities.HOCrane;
				if (crane != null)
				{
					if (crane.IsMagneting == true)
					{
						crane.ToggleMagnit();
					}
				}

				// Both broken gears are collected, then both HOGear parts are moved to fixed
				// positions and attached. Each lookup is null-checked, so a missing entity skips
				// only its own step.
				GameEntities.HOCollected balk = Engine.EntitySystem.Entities.Instance.GetByName("Shesterenka-brocken1") as GameEntities.HOCollected;
				if (balk != null)
				{
					balk.ObjectCollected();
				}

				balk = Engine.EntitySystem.Entities.Instance.GetByName("Shesterenka-brocken2") as GameEntities.HOCollected;
				if (balk != null)
				{
					balk.ObjectCollected();
				}

				GameEntities.HOGear balk_1 = Engine.EntitySystem.Entities.Instance.GetByName("Shesterenka-01") as GameEntities.HOGear;
				if (balk_1 != null)
				{
					balk_1.Position = new Engine.MathEx.Vec3(9.195324f, -13.62886f, -6.921013f);
					balk_1.SetAttached(true);
				}

				balk_1 = Engine.EntitySystem.Entities.Instance.GetByName("Shesterenka-02") as GameEntities.HOGear;
				if (balk_1 != null)
				{
					balk_1.Position = new Engine.MathEx.Vec3(11.01192f, -9.796753f, -6.921013f);
					balk_1.SetAttached(true);
				}

				// doAction on "FlyBoat" runs only after the gears above have been placed.
				GameEntities.HOFlyBoat flyboat = Engine.EntitySystem.Entities.Instance.GetByName("FlyBoat") as GameEntities.HOFlyBoat;
				if (flyboat != null)
				{
					flyboat.doAction();
				}

				// In this branch "Skip hide" runs near the end, just before the window message,
				// whereas the other two branches run it first.
				util.Exec("Skip hide");
				GameEntities.GameMap.Instance.AddScreenMessage("CloseKranWindow");
			}
			if (a_name == "katapulta")
			{
				util.Exec("Skip hide");

				// Each sheep is hidden first and then passed to ObjectDie.
				util.ObjectHide("Sheep_0");
				util.ObjectHide("Sheep_1");
				util.ObjectHide("Sheep_2");
				util.ObjectHide("Sheep_3");

				util.ObjectDie("Sheep_0");
				util.ObjectDie("Sheep_1");
				util.ObjectDie("Sheep_2");
				util.ObjectDie("Sheep_3");

				// "Mechanizm_0" gets doAction four times in a row, the same count as the sheep
				// removed above.
				util.ObjectDoAction("Mechanizm_0");
				util.ObjectDoAction("Mechanizm_0");
				util.ObjectDoAction("Mechanizm_0");
				util.ObjectDoAction("Mechanizm_0");
				util.ObjectDisable("Katapulta_0");
				// The rename happens between the two disables, so the second disable addresses the
				// entity by its new name "Katapulta_temp".
				util.ObjectRename("Katapulta_0", "Katapulta_temp");
				util.ObjectDisable("Katapulta_temp");

				GameEntities.GameMap.Instance.AddScreenMessage("CloseKatapultaWindow");
			}
			if (a_name == "budka")
			{
				util.Exec("Skip hide");

				// "FlyBoat" is enabled after AllObjectsDisable, so that call does not leave it
				// disabled.
				util.HideEnabled();
				GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:lopatka.png");
				util.AllObjectsDisable();
				util.ObjectEnable("FlyBoat");
				GameEntities.HOCollectedBG balk = Engine.EntitySystem.Entities.Instance.GetByName("Budka_int") as GameEntities.HOCollectedBG;
				if (balk != null)
				{
					balk.Die();
				}

				util.AvatarHelp("end_level");

				// Every "c" note from the map, compass and bones stage is struck out and removed
				// before the final note "d" is added.
				util.StrikeoutNotes("c");
				util.RemoveNotes("c");

				util.AddSmallNote("d", "fly_away");
			}
		}
	}
}
