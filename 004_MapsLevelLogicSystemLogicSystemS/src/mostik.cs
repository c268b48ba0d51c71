/*
 * Bridge logic. In status 0, a click with the repair item as the cursor consumes the item and
 * closes note group e. It then starts the designer-defined mult method. Any other cursor gets an
 * error line. before_mult and after_mult swap which variants of the Gerl objects are visible.
 * after_mult also enables the two Japan objects at status 2, shows the samurai question marker,
 * moves the camera and gives an avatar hint.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class mostik : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public mostik( GameEntities.HOCollected ownerEntity ) : base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate ( GameEntities.Dynamic  __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click();
				}
			};
		}
		
		public new GameEntities.HOCollected Owner
		{
			get{ return __ownerEntity; }
		}
		
		public void Click()
		{
			if (Owner.Status == 0)
			{
				if (GameEntities.GameMap.Instance.IsCursor("remont.png"))
				{
					util.StepProgress();
					
					// Only status 0 is handled, so setting status 1 and disabling the owner keeps
					// a second click from repeating the repair.
					Owner.Status = 1;
					Owner.Enabled = false;
	
					GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:remont.png");
					
					util.StrikeoutNote("e1");
					util.RemoveNotes("e");						

					mult();
				}
				else
				{
					util.Say("mostik_error");
				}
			}
		}
		
		public void before_mult()
		{
			util.ObjectShow("l10_Mostik-03_0");
			util.ObjectShow("l10_Gerl_2");
			util.ObjectShow("l10_Gerl-2_2");
			util.ObjectShow("l10_Gerl-3_2");
			
			util.ObjectHide("l10_Gerl_0");
			util.ObjectHide("l10_Gerl-2_0");
			util.ObjectHide("l10_Gerl-3_0");
		}
		public void mult()
		{
	        // mult runs the designer class mostik's method of the same name. The cast throws if
	        // that method is not a LogicDesignerMethod.
	        Engine.EntitySystem.LogicClass c = Engine.EntitySystem.LogicSystemManager.Instance.MapClassManager.GetByName("mostik");

	        Engine.EntitySystem.LogicSystem.LogicDesignerMethod m = (Engine.EntitySystem.LogicSystem.LogicDesignerMethod)c.GetMethodByName("mult");
	        // The designer method runs with this script object as its instance.
	        m.Execute(this);
	    }
		
		public void after_mult()
		{
			util.ObjectShow("l10_Gerl_1");
			util.ObjectShow("l10_Gerl-2_1");
			util.ObjectShow("l10_Gerl-3_1");
			
			util.ObjectHide("l10_Gerl_2");
			util.ObjectHide("l10_Gerl-2_2");
			util.ObjectHide("l10_Gerl-3_2");
			
			util.ObjectEnable("l10_Japan1_0");
			util.ObjectEnable("l10_Japan2_0");
			
			util.ObjectSetStatus("l10_Japan1_0", 2);
			util.ObjectSetStatus("l10_Japan2_0", 2);
			
			util.ObjectShow("Question_Samurai_1");
			
			// The camera switch to MapCameraCurve_0 is requested through a screen message, like
			// the inventory and counter changes.
			GameEntities.GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_0");
			
			util.AvatarHelp("speak_samurai");
		}
	}
}
