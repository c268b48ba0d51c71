/*
 * Runs a Status sequence from 1 to 4. DoAction at Status 1 starts the path move, the first
 * TrackFinished (Status 2 to 3) hands over to the logic-system method mult, and the next
 * TrackFinished (Status 3 to 4) makes l5dynamitFire_0 visible and starts its path. afterMult
 * enables l5kislorod_0 and hides l5dynamiteExplose_0.
 */
using GameCommon;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Logic class fot EntityObject
	/// </summary>
	public class podsvechnik: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="podsvechnik"/> class.
		/// </summary>
		public podsvechnik(
			HOCollected ownerEntity
			)
			:
			base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.DoAction += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				DoAction(  );
			};

			ownerEntity.TrackFinished += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				
				TrackFinished(  );
			};
		}

		public HOCollected Owner
		{
			get{ return __ownerEntity; }
		}

		public void DoAction(  
		)
		{
			// Only Status 1 starts the move; Status then becomes 2, so a repeated DoAction does
			// nothing.
			if (Owner.Status == 1)
			{
   				Owner.Status = 2;
        		Owner.MoveOnPath = MoveTypes.PATH;
        		Owner.AddTimer();
				LevelScriptHelpers.Exec("Skip hide");
    		}
		}

		public void TrackFinished(  
		)
		{
		    // Each branch advances Status by one, so two path ends are needed before
		    // l5dynamitFire_0 starts.
		    if (Owner.Status == 2)
		    {
        		Owner.Status = 3;
      			mult();
        		return;
	        }
	        if (Owner.Status == 3)
	        {
        		Owner.Status = 4;
        		HOCollected __fire = Entities.Instance.GetByName("l5dynamitFire_0") as HOCollected;
        		if (__fire != null)
        		{
            		__fire.MoveOnPath = MoveTypes.PATH;
            		__fire.AddTimer();
            		__fire.Visible = true;
        		}
	        }
		}

		public void mult(  
		)
		{
			// Finds the logic-system class named podsvechnik and runs its designer method mult
			// with this object and no arguments; the cast throws InvalidCastException if that
			// method is not a LogicDesignerMethod.
			LogicClass __mClass = LogicSystemManager.Instance.MapClassManager.GetByName("podsvechnik");
			LogicDesignerMethod __lMethod = (LogicDesignerMethod) __mClass.GetMethodByName("mult");
			__lMethod.Execute(this, new object[0]);
		}

		public void fallAgain(  
		)
		{
		    Owner.MoveOnPath = MoveTypes.PATH;
        	Owner.MoveTime = 0.1f;
		}

		public void afterMult(  
		)
		{
			LevelScriptHelpers.ObjectEnable("l5kislorod_0");
			LevelScriptHelpers.ObjectHide("l5dynamiteExplose_0");
    		GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_Right");
		}
	}
}
