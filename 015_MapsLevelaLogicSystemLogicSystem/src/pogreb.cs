/*
 * Scripts how one level's hidden-object entities react to clicks, path ends and ticks, with one
 * class per entity kind. Each constructor hooks the owning HOCollected's Click, TrackFinished or
 * Tick event and forwards it only while LogicSystemManager.Instance is non-null. Progress is kept
 * in each owner's integer Status, and some classes read or enable one another through shared
 * entity names. Inventory images held as the cursor (key.png, yadro.png, zapchasti.png,
 * kartinki.png) gate later clicks, and finishing a collected set adds the inventory item that the
 * next step needs. In easy mode the note and completion calls switch to their EasyMode
 * counterparts.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.MathEx;
using GameEntities;
using GameCommon;
using util = Maps_Level__LogicSystem_LogicSystemScripts.util;

namespace Maps_Level_a_LogicSystem_LogicSystemScripts
{
/// <summary>
/// Two-step interaction: the first click needs key.png as the cursor and moves Status to 1, and the
/// second collects the owner and moves Status to 2. pinguin1_4 reads this Status to choose its own
/// route.
/// </summary>
public class pogreb : LogicEntityObject
{
	/// <summary>
	/// Stores the owner for Owner and hooks its Click. Every class below repeats this wiring, and
	/// any event raised while LogicSystemManager.Instance is null is dropped.
	/// </summary>
	HOCollected __ownerEntity; public pogreb(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		if (Owner.Status== 0)
		{
			if (GameMap.Instance.IsCursor(@"key.png"))
			{
			// pinguin1_4 re-enables l7a_pogreb_0 in its Status 2 step, which comes ahead of the
			// collecting click in the Status 1 branch.
			Owner.Enabled= false;	util.ObjectSetMoveOnPath(@"l7a_pogreb_0", MoveTypes.Path);
			util.ObjectSetMoveOnPath(@"Pinguin1_8", MoveTypes.Path);
			Owner.PlaySound(@"HO/Sounds/hold_pinguin_bye.ogg");
			// The key leaves the inventory only on success. With any other cursor Status stays 0
			// and the click only says error_podval.
			GameMap.Instance.AddScreenMessage(@"inv_remove:key.png");
			Owner.Status= 1;
			} else {
			util.Say(@"error_podval");
			}
		} else if (Owner.Status== 1)
		{
		// Second click: the owner is marked collected and restarted at path time 0 on
		// MapCurve_pogreb, while Pinguin1_4 is sent along its path.
		Owner.Enabled= false;	Owner.Collected= true;
		Owner.MoveOnPath= MoveTypes.Path;
		Owner.MoveTime= 0;
		Owner.MapCurve= Entities.Instance.GetByName(@"MapCurve_pogreb") as MapCurve;
		util.ObjectSetMoveOnPath(@"Pinguin1_4", MoveTypes.Path);
		Owner.PlaySound(@"HO/Sounds/hold_pinguin_bye.ogg");
		// Status 2 matches neither branch, so later clicks do nothing.
		Owner.Status = 2;
		}
	}
}
/// <summary>
/// Adds yadro.png to the inventory and enables l7a_Pushka_0. The cannon click below needs yadro.png
/// as the cursor.
/// </summary>
public class CoreLogic : LogicEntityObject
{
	HOCollected __ownerEntity; public CoreLogic(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		// Only Status 0 reacts, and this method does not write Status.
		if (Owner.Status== 0)
		{
			Owner.FlyToInvertory();
			util.StepProgress();
			GameMap.Instance.AddScreenMessage(@"inv_add:yadro.png, 12, 615");
			util.ObjectEnable(@"l7a_Pushka_0");
		}
	}
}
public class cannon : LogicEntityObject
{
	HOCollected __ownerEntity; public cannon(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		// Gated on Owner.Enabled rather than Status. A successful shot clears Enabled and sets
		// Collected, so a later click fails this check.
		if (Owner.Enabled)
		{
			if (GameMap.Instance.IsCursor(@"yadro.png"))
			{
			Owner.Enabled= false;	Owner.Collected= true;
			util.ObjectSetMoveOnPath(@"Pinguin1_7", MoveTypes.Path);
			GameMap.Instance.AddScreenMessage(@"inv_remove:yadro.png");
			Owner.PlaySound(@"HO/Sounds/main_cannon.ogg");
			Owner.PlaySound(@"HO/Sounds/hold_pinguin_bye.ogg");
				// Spawns a YadroFast entity, casts it to HOYadro and places it at a fixed map
				// position with a rotation built from angles (0, 30, 65). PostCreate is called
				// only after Position and Rotation are set.
				HOYadro yadro = (HOYadro)Entities.Instance.Create(@"YadroFast", Map.Instance);
				yadro.Position = new Vec3((float)7.756488, (float)-3.447159, (float)3.003119);
				yadro.Rotation= new Angles((float)0, (float)30, (float)65).ToQuat();
				yadro.PostCreate();
			} else {
			util.Say(@"error_cannon");
			}
		}
	} public void Fire()
	{
		HOYadro yadro = (HOYadro)Entities.Instance.Create(@"YadroFast", Map.Instance);
		yadro.Position = new Vec3(7.756488F, -3.447159F, 3.003119F);
		yadro.Rotation= new Angles(0, 30, 65).ToQuat();
		yadro.PostCreate();
	}
}
/// <summary>
/// Handles one spring pickup, and NailLogic mirrors it for nails. Both add zapchasti.png and enable
/// l7a_nasos1_0 once all eight parts are in.
/// </summary>
public class prujinka : LogicEntityObject
{
	HOCollected __ownerEntity; public prujinka(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		// ListOfItems holds all eight parts: five springs, then three nails. The normal-mode
		// completion test uses the whole list, so the reward waits for both groups.
		string[] ListOfItems={@"l7a_Pryjinka01_0", @"l7a_Pryjinka02_0", @"l7a_Pryjinka03_0", @"l7a_Pryjinka04_0", @"l7a_Pryjinka05_0", @"l7a_Gvozd01_0", @"l7a_Gvozd02_0", @"l7a_Gvozd03_0"}; string[] ItemsToCheck={@""};
		if (GameMap.Instance.EasyMode)
		{
			Owner.ObjectCollected();
			util.StepProgress();
			string[] Pryjinka={@"l7a_Pryjinka01_0", @"l7a_Pryjinka02_0", @"l7a_Pryjinka03_0", @"l7a_Pryjinka04_0", @"l7a_Pryjinka05_0"};
			string[] Gvozd={@"l7a_Gvozd01_0", @"l7a_Gvozd02_0", @"l7a_Gvozd03_0"};
			util.AddSmallNoteEasyMode(@"c5", @"prujina", Pryjinka);
			// In easy mode the two groups are tested separately and both must pass. Only then is
			// CollectRestObjects called with the combined list.
			bool CollectedPryjinka= util.IsAllItemsCollectedEasyMode(Pryjinka, ItemsToCheck);
			bool CollectedGvozd= util.IsAllItemsCollectedEasyMode(Gvozd, ItemsToCheck);
			if (CollectedPryjinka)
			{
			if (CollectedGvozd)
			{
			util.CollectRestObjects(ListOfItems, true);
			GameMap.Instance.AddScreenMessage(@"inv_add:zapchasti.png, 52, 652");
			util.ObjectEnable(@"l7a_nasos1_0");
			util.AvatarHelp(@"fix_nasos");
			}}
		} else {
			// Normal mode ignores clicks once the owner is disabled, while the easy-mode branch
			// does not check Enabled.
			if (Owner.Enabled)
			{
			Owner.ObjectCollected();
			util.StepProgress();
			string[] Pryjinka={@"l7a_Pryjinka01_0", @"l7a_Pryjinka02_0", @"l7a_Pryjinka03_0", @"l7a_Pryjinka04_0", @"l7a_Pryjinka05_0"};
			// Only the spring note c5 is refreshed here. NailLogic refreshes c4.
			util.AddSmallNote(@"c5", @"prujina", Pryjinka);
			if (util.IsAllItemsCollected(ListOfItems, ItemsToCheck))
			{
			GameMap.Instance.AddScreenMessage(@"inv_add:zapchasti.png, 52, 652");
			util.ObjectEnable(@"l7a_nasos1_0");
			util.AvatarHelp(@"fix_nasos");
			}
			}
		}
	}
}
/// <summary>
/// Uses the same collect-a-set pattern for nine items under note b3. Completion adds bags.png, with
/// an extra meshki argument in the message, and shows the put_bags hint.
/// </summary>
public class meshok : LogicEntityObject
{
	HOCollected __ownerEntity; public meshok(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		string[] ListOfItems={@"l7a_meshok01_0", @"l7a_meshok02_0", @"l7a_meshok03_0", @"l7a_meshok04_0", @"l7a_meshok05_0", @"l7a_meshok06_0", @"l7a_meshok07_0", @"l7a_meshok08_0", @"l7a_meshok09_0"}; string[] ItemsToCheck={@""};
		if (GameMap.Instance.EasyMode)
		{
			Owner.ObjectCollected();
			util.StepProgress();
			util.AddSmallNoteEasyMode(@"b3", @"meshok", ListOfItems);
			if (util.IsAllItemsCollectedEasyMode(ListOfItems, ItemsToCheck))
			{
			util.CollectRestObjects(ListOfItems, true);
			GameMap.Instance.AddScreenMessage(@"inv_add:bags.png, 28, 630,meshki");
			util.AvatarHelp(@"put_bags");
		}} else {
			if (Owner.Enabled)
		{
			Owner.ObjectCollected();
			util.StepProgress();
			util.AddSmallNote(@"b3", @"meshok", ListOfItems);
			if (util.IsAllItemsCollected(ListOfItems, ItemsToCheck))
			{
			GameMap.Instance.AddScreenMessage(@"inv_add:bags.png, 28, 630,meshki");
			util.AvatarHelp(@"put_bags");
		}}}
	}
}
/// <summary>
/// Nail counterpart of prujinka, with the same item list and the same reward.
/// </summary>
public class NailLogic : LogicEntityObject
{
	HOCollected __ownerEntity; public NailLogic(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		string[] ListOfItems={@"l7a_Pryjinka01_0", @"l7a_Pryjinka02_0", @"l7a_Pryjinka03_0", @"l7a_Pryjinka04_0", @"l7a_Pryjinka05_0", @"l7a_Gvozd01_0", @"l7a_Gvozd02_0", @"l7a_Gvozd03_0"}; string[] ItemsToCheck={@""};
		if (GameMap.Instance.EasyMode)
		{
			Owner.ObjectCollected();
			util.StepProgress();
			string[] Pryjinka={@"l7a_Pryjinka01_0", @"l7a_Pryjinka02_0", @"l7a_Pryjinka03_0", @"l7a_Pryjinka04_0", @"l7a_Pryjinka05_0"};
			string[] Gvozd={@"l7a_Gvozd01_0", @"l7a_Gvozd02_0", @"l7a_Gvozd03_0"};
			// Updates the nail note c4, yet the completion test below still requires both the five
			// springs and the three nails.
			util.AddSmallNoteEasyMode(@"c4", @"gvozd", Gvozd);
			bool CollectedPryjinka= util.IsAllItemsCollectedEasyMode(Pryjinka, ItemsToCheck);
			bool CollectedGvozd= util.IsAllItemsCollectedEasyMode(Gvozd, ItemsToCheck);
			if (CollectedPryjinka)
			{
			if (CollectedGvozd)
			{
			util.CollectRestObjects(ListOfItems, true);
			GameMap.Instance.AddScreenMessage(@"inv_add:zapchasti.png, 52, 652");
			util.ObjectEnable(@"l7a_nasos1_0");
			util.AvatarHelp(@"fix_nasos");
			}}
		} else {
			if (Owner.Enabled)
			{
			Owner.ObjectCollected();
			util.StepProgress();
			string[] Gvozd={@"l7a_Gvozd01_0", @"l7a_Gvozd02_0", @"l7a_Gvozd03_0"};
			util.AddSmallNote(@"c4", @"gvozd", Gvozd);
			if (util.IsAllItemsCollected(ListOfItems, ItemsToCheck))
			{
			GameMap.Instance.AddScreenMessage(@"inv_add:zapchasti.png, 52, 652");
			util.ObjectEnable(@"l7a_nasos1_0");
			util.AvatarHelp(@"fix_nasos");
			}
			}
		}
	}
}
/// <summary>
/// Collect-a-set for six items under note d3. Completion adds kartinki.png, the cursor that shadows
/// needs to open KartinkiPuzzle.
/// </summary>
public class picture : LogicEntityObject
{
	HOCollected __ownerEntity; public picture(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		string[] ListOfItems={@"l7a_Kartina01_0", @"l7a_Kartina02_0", @"l7a_Kartina03_0", @"l7a_Kartina04_0", @"l7a_Kartina05_0", @"l7a_Kartina06_0"}; string[] ItemsToCheck={@""};
		if (GameMap.Instance.EasyMode)
		{
			Owner.ObjectCollected();
			util.StepProgress();
			util.AddSmallNoteEasyMode(@"d3", @"picture", ListOfItems);
			if (util.IsAllItemsCollectedEasyMode(ListOfItems, ItemsToCheck))
			{
			util.CollectRestObjects(ListOfItems, true);
			GameMap.Instance.AddScreenMessage(@"inv_add:kartinki.png, 40, 642");
			util.AvatarHelp(@"place_pictures");
		}} else {
			if (Owner.Enabled)
		{
			Owner.ObjectCollected();
			util.StepProgress();
			util.AddSmallNote(@"d3", @"picture", ListOfItems);
			if (util.IsAllItemsCollected(ListOfItems, ItemsToCheck))
			{
			GameMap.Instance.AddScreenMessage(@"inv_add:kartinki.png, 40, 642");
			util.AvatarHelp(@"place_pictures");
		}}}
	}
}
/// <summary>
/// The first click (Status 0) reports that it does not work, replaces note c3 with c32 and c33, and
/// lists the nail and spring notes c4 and c5. Later clicks with zapchasti.png as the cursor open
/// NasosPuzzle.
/// </summary>
public class nasos : LogicEntityObject
{
	HOCollected __ownerEntity; public nasos(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		if (Owner.Status== 0)
		{
			util.Say(@"nasos_not_work");
			Owner.Status=1;
			Owner.Enabled= false;
			util.StrikeoutNote(@"c3");
			util.RemoveNote(@"c3");
			util.AddSmallNote(@"c32", @"fix_nasos");
			util.AddSmallNote(@"c33", "\n");
			string[] Gvozd={@"l7a_Gvozd01_0", @"l7a_Gvozd02_0", @"l7a_Gvozd03_0"};
			string[] Pryjinka={@"l7a_Pryjinka01_0", @"l7a_Pryjinka02_0", @"l7a_Pryjinka03_0", @"l7a_Pryjinka04_0", @"l7a_Pryjinka05_0"};
			// Picks the EasyMode note variant so that it matches the calls the prujinka and
			// NailLogic pickups make for c4 and c5.
			if (GameMap.Instance.EasyMode)
			{
			util.AddSmallNoteEasyMode(@"c4", @"gvozd", Gvozd);
			util.AddSmallNoteEasyMode(@"c5", @"prujina", Pryjinka);
			} else {
			util.AddSmallNote(@"c4", @"gvozd", Gvozd);
			util.AddSmallNote(@"c5", @"prujina", Pryjinka);
			}
		} else if (Owner.Status==1)
		{
			if (GameMap.Instance.IsCursor(@"zapchasti.png"))
			{
				// Sends inv_reset before the puzzle window opens. Clicks without zapchasti.png
				// only say error_nasos and leave Status at 1.
				GameMap.Instance.AddScreenMessage(@"inv_reset");
				GameMap.Instance.ShowWindow(@"NasosPuzzle");
			} else {
				util.Say(@"error_nasos");
			}
		}
	}
}
/// <summary>
/// Replays the owner's path four times. Starting at Status 0, four path ends step it through 1, 2,
/// 3 and 4, and each restarts the path at time 0. At Status 4 no branch matches, so the path is not
/// restarted.
/// </summary>
public class nasos2 : LogicEntityObject
{
	HOCollected __ownerEntity; public nasos2(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.TrackFinished += delegate(Dynamic __entity)
			{
				
					if (LogicSystemManager.Instance != null)
					TrackFinished();
				};
	} public HOCollected Owner { get { return __ownerEntity; } }public void TrackFinished()
	{
		if (Owner.Status==0)
		{
			Owner.Status=1;
				Owner.MoveTime=0;
				Owner.MoveOnPath= MoveTypes.Path;
		} else if (Owner.Status==1)
		{
			Owner.Status=2;
				Owner.MoveTime=0;
				Owner.MoveOnPath= MoveTypes.Path;
		} else if (Owner.Status==2)
		{
			Owner.Status=3;
				Owner.MoveTime=0;
				Owner.MoveOnPath= MoveTypes.Path;
		} else if (Owner.Status==3)
		{
			Owner.Status=4;
				Owner.MoveTime=0;
				Owner.MoveOnPath= MoveTypes.Path;
		}
	}
}
/// <summary>
/// Enables Capitan whenever the owner finishes its path. There is no Status check, so every path
/// end repeats the call.
/// </summary>
public class water3 : LogicEntityObject
{
	HOCollected __ownerEntity; public water3(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.TrackFinished += delegate(Dynamic __entity)
			{
				
					if (LogicSystemManager.Instance != null)
					TrackFinished();
				};
	} public HOCollected Owner { get { return __ownerEntity; } }public void TrackFinished()
	{
		util.ObjectEnable(@"Capitan");
	}
}
/// <summary>
/// Opens KartinkiPuzzle and disables the owner only when kartinki.png is the cursor. With any other
/// cursor it says error_kartinki and stays enabled.
/// </summary>
public class shadows : LogicEntityObject
{
	HOCollected __ownerEntity; public shadows(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		if (GameMap.Instance.IsCursor(@"kartinki.png"))
		{
			GameMap.Instance.AddScreenMessage(@"inv_reset");
			GameMap.Instance.ShowWindow(@"KartinkiPuzzle");
			Owner.Enabled= false;
			} else {
			util.Say(@"error_kartinki");
		}
	}
}
/// <summary>
/// If l7a_Batut_0 exists as an HOCollected, it plays that entity's Action animation and adds a
/// timer to it. Pinguin1_4 is sent along its path and the sound plays in either case.
/// </summary>
public class batutButton : LogicEntityObject
{
	HOCollected __ownerEntity; public batutButton(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		HOCollected batut= Entities.Instance.GetByName(@"l7a_Batut_0") as HOCollected;
		if (batut != null)
		{
		batut.SetAnimation(@"Action", false);
		batut.AddTimer();
		}
		util.ObjectSetMoveOnPath(@"Pinguin1_4", MoveTypes.Path);
		Owner.PlaySound(@"HO/Sounds/hold_pinguin_bye.ogg");
	}
}
/// <summary>
/// Runs at each end of the penguin's path. While l7a_pogreb_0 is still at Status 0, the penguin
/// alternates between Curve (Status 1) and Loop (back to 0). Once that object has left Status 0,
/// both are moved onto new curves and the penguin then finishes.
/// </summary>
public class pinguin1_4 : LogicEntityObject
{
	HOCollected __ownerEntity; public pinguin1_4(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.TrackFinished += delegate(Dynamic __entity)
			{
				
					if (LogicSystemManager.Instance != null)
					TrackFinished();
				};
	} public HOCollected Owner { get { return __ownerEntity; } }public void TrackFinished()
	{
		if (Owner.Status== 0)
		{
			// If l7a_pogreb_0 is missing or is not an HOCollected, Status 0 does nothing and the
			// penguin keeps its current movement.
			HOCollected pogreb= Entities.Instance.GetByName(@"l7a_pogreb_0") as HOCollected;
			if (pogreb != null)
			{
			if (pogreb.Status==0)
			{
			Owner.MoveOnPath= MoveTypes.Curve;
			Owner.Status= 1;
			} else {
			// That object's key step has run, so it restarts on MapCurve_pogreb2 and the penguin
			// on MapCurve_Pinguin9-2, and l7a_knopka_0 is disabled.
			pogreb.MoveOnPath= MoveTypes.Path;
			pogreb.MoveTime= 0;
			pogreb.MapCurve= Entities.Instance.GetByName(@"MapCurve_pogreb2") as MapCurve;
				Owner.MoveOnPath= MoveTypes.Path;
		Owner.MoveTime= 0;
		Owner.MapCurve= Entities.Instance.GetByName(@"MapCurve_Pinguin9-2") as MapCurve;
		Owner.Status = 2;
		util.ObjectDisable(@"l7a_knopka_0");
			}
			}
		} else if (Owner.Status== 1)
		{
			// Goes back to Status 0 so the next path end checks pogreb again.
			Owner.MoveOnPath= MoveTypes.Loop;
			Owner.MoveTime= 0;
			Owner.Status = 0;
		} else if (Owner.Status== 2)
		{
			// Re-enables pogreb ahead of its collecting click and loops the penguin on
			// MapCurve_Pinguin1_8.
			util.ObjectEnable(@"l7a_pogreb_0");
			Owner.MapCurve= Entities.Instance.GetByName(@"MapCurve_Pinguin1_8") as MapCurve;
			Owner.MoveOnPath= MoveTypes.Loop;
		Owner.MoveTime= 0;
		Owner.Status = 3;
		} else if (Owner.Status== 3)
		{
			// Final step: marks the penguin collected, advances progress and calls
			// Level7aTestPinguins. Status stays 3.
			Owner.Collected= true;
			util.StepProgress();
			util.Level7aTestPinguins();
		}
	}
}
/// <summary>
/// A click starts the path and timer and disables the door (Status 1). Tick then sums time, and
/// once the sum passes 3 it switches to Curve (Status 2). The next path end re-enables the door at
/// Status 0, so the cycle can repeat.
/// </summary>
public class door : LogicEntityObject
{
	HOCollected __ownerEntity; public door(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};  ownerEntity.Tick += delegate(Entity __entity)
			{
				if (LogicSystemManager.Instance != null)
				Tick();
				else{ return; }
			};  ownerEntity.TrackFinished += delegate(Dynamic __entity)
			{
				
					if (LogicSystemManager.Instance != null)
					TrackFinished();
				};
	} public HOCollected Owner { get { return __ownerEntity; } }[FieldSerialize]
	public float localTime = 0;
	public void Click()
	{
		if (Owner.Status==0)
		{
			Owner.MoveOnPath= MoveTypes.Path;
			Owner.MoveTime= 0;
			Owner.AddTimer();
			Owner.Enabled= false;
			// Reset on each click so every opening waits the full span again.
			localTime= 0;
			Owner.Status = 1;
		}
	}
	public void Tick()
	{
		if (Owner.Status== 1)
		{
			localTime +=Entity.TickDelta;
			// Strict comparison: the switch happens on the first tick where the sum goes past 3.
			if (localTime>3)
			{
			Owner.MoveOnPath= MoveTypes.Curve;
			Owner.Status = 2;
			}
		}
	}
	public void TrackFinished()
	{
		// Only Status 2 resets the door. A path end during Status 1 is ignored.
		if (Owner.Status== 2)
		{
			Owner.Status = 0;
			Owner.Enabled= true;
		}
	}
}
/// <summary>
/// At Status 0 a click adds svechka.png and passes the three fireworks names and l7a_Box5_0 to
/// EnableItemsToCollected.
/// </summary>
public class svecha : LogicEntityObject
{
	HOCollected __ownerEntity; public svecha(HOCollected ownerEntity): base((Engine.EntitySystem.Entity)ownerEntity)
	{
		__ownerEntity = ownerEntity; ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				Click();
				else{ return; }
			};
	} public HOCollected Owner { get { return __ownerEntity; } }public void Click()
	{
		if (Owner.Status== 0)
		{
			Owner.FlyToInvertory();
			util.StepProgress();
			GameMap.Instance.AddScreenMessage(@"inv_add:svechka.png, 63, 593");
			string[] ListOfItemsToEnable={@"l7a_Fireworks_0", @"l7a_Fireworks1_0", @"l7a_Fireworks2_0", @"l7a_Box5_0"};
			util.EnableItemsToCollected(ListOfItemsToEnable);
		}
	}
}
}
