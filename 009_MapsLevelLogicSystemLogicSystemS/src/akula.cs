/*
 * Script for an HOCollected owner that moves along map curves and reacts to clicks. A click while
 * the cursor is "sword.png" stores a translated message, disables Knight01 and Knight02, runs the
 * designer method "test", disables the owner, removes the sword icon, enables help and advances
 * progress. Any other cursor only calls util.Say with "attack_shark". The field akula1 holds a
 * stage number shared by the methods. BubbleUp sets it to 2 and BubbleDown sets it to 4, and
 * TrackFinished reads it when a path ends to choose the next curve. The last curve ends at stage 5
 * with the owner collected and disabled.
 */
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.EditorInternal;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic of <see cref="GameEntities.HOCollected"/> entity type.
	/// </summary>
	public class akula : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		/// <summary>
		/// Typed copy of the owner, so Owner can return HOCollected without a cast.
		/// </summary>
		HOCollected __ownerEntity;

		//constructor
		public akula( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			// Handlers act only while LogicSystemManager.Instance is non-null; otherwise the event
			// is ignored.
			ownerEntity.Click += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) { Click(); } }; 
			ownerEntity.TrackFinished += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) { TrackFinished(); } }; 
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		/// <summary>
		/// Stage number: TrackFinished reacts only to 2 and 4, and it writes 5 once the final curve
		/// is assigned.
		/// </summary>
		public int akula1;
		[Entity.FieldSerialize]
		public string cutSceneMessage;

		//Designer method
       public void Click()
{
if (GameMap.Instance.Cursor=="sword.png"){
                       // The translated text goes into cutSceneMessage, which is marked for
                       // serialization, so it is saved with the entity.
                       cutSceneMessage = LanguageManager.Instance.Translate("Level2Messages", "alarm_shark");
                           util.ObjectDisable("Knight01");
                           util.ObjectDisable("Knight02");
				test();
 Owner.Enabled = false;
				        GameMap.Instance.AddScreenMessage("inv_remove:sword.png");
      GameMap.Instance.AddScreenMessage("help_enabled");
				util.StepProgress();}
else{

						util.Say("attack_shark");
}

}
       public void TrackFinished()
{
	// Example: BubbleUp sets akula1 to 2, its one-pass curve finishes, and the owner switches to
	// looping on MapCurve_Shark3. Any value other than 2 or 4 leaves the path unchanged.
	if (akula1 == 2)
	{
		Owner.MapCurve = Entities.Instance.GetByName("MapCurve_Shark3") as MapCurve;
                        Owner.MoveOnPath = MoveTypes.Loop;
                        Owner.RotateOnPath = RotateTypes.FollowPath;
                        Owner.MoveTime = 0;
	}else if(akula1 == 4)
	{
		Owner.MapCurve = Entities.Instance.GetByName("MapCurve_SharkDone") as MapCurve;
                        Owner.MoveOnPath = MoveTypes.OnePass;
                        Owner.RotateOnPath = RotateTypes.FollowPath;
                        Owner.MoveTime = 0;
// Setting 5 makes any later TrackFinished call match neither branch.
akula1 = 5;
Owner.Collected=true;
                         Owner.Enabled = false;
	}
}
public void test()
{
// Finds the map class "akula", takes its designer method "test" and executes it on this object
// with no arguments. If the class is not found, the next line dereferences null and throws.
LogicClass scriptClass = LogicSystemManager.Instance.MapClassManager.GetByName("akula");
Engine.EntitySystem.LogicSystem.LogicDesignerMethod method = (Engine.EntitySystem.LogicSystem.LogicDesignerMethod)scriptClass.GetMethodByName("test");
method.Execute(this, new object[0]);
}

public void BubbleUp()
{
Owner.MapCurve = Entities.Instance.GetByName("MapCurve_Shark2") as MapCurve;
                        Owner.MoveOnPath = MoveTypes.OnePass;
                        Owner.MoveTime = 0;
akula1 = 2;

}
/// <summary>
/// Both knights get the same one-pass, path-following setup plus AddTimer. A knight that is missing
/// or is not HOCollected is skipped.
/// </summary>
public void Knight_Fall()
{GameEntities.HOCollected entity = Entities.Instance.GetByName("Knight02") as GameEntities.HOCollected;
		if (entity != null)
		{
			entity.MoveOnPath = MoveTypes.OnePass;
			entity.RotateOnPath = RotateTypes.FollowPath;
			entity.AddTimer();
		}

		entity = Entities.Instance.GetByName("Knight01") as GameEntities.HOCollected;
		if (entity != null)
		{
			entity.MoveOnPath = MoveTypes.OnePass;
			entity.RotateOnPath = RotateTypes.FollowPath;
			entity.AddTimer();
		}
}
public void AddKeyAndMessage()
{
GameMap.Instance.AddScreenMessage("inv_add:key_brocken.png, 25, 638");
util.Say("Surprise", "it_impossible");
util.ObjectEnable("HOCannon_0");
util.ObjectEnable("HOCannon_1");
util.Exec("Skip cannon");
util.AvatarHelp("key_brocken");
util.ObjectSetStatus("Door00", 1);
util.StrikeoutNote("2shark");
util.RemoveNote("2shark");
util.RemoveNote("2shark1");
util.RemoveNote("2stones");
util.RemoveNote("2stones-");
util.RemoveNote("2stones2");
}
public void BubbleDown()
{
// BubbleDown only records stage 4 and starts the timer; the switch to MapCurve_SharkDone happens
// later, in TrackFinished.
akula1=4;
Owner.AddTimer();
}

	}
}
