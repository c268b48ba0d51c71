/*
 * Handles an item taken in two rounds. A click at Status 0 plays a refusal, sets Status 1,
 * disables the entity and enables l5Globus2_0; DoAction sends it along its path and disables
 * l5Globus2_0 again. TrackFinished at the path's end re-enables it with Status 1, so the next
 * click sends it to inventory and strikes out note c6.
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
	public class OilCan: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="OilCan"/> class.
		/// </summary>
		public OilCan(
			HOCollected ownerEntity
			)
			:
			base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.TrackFinished += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				
				TrackFinished(  );
			};

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				
				Click(  );
			};

			ownerEntity.DoAction += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				
				DoAction(  );
			};
		}

		public HOCollected Owner
		{
			get{ return __ownerEntity; }
		}

		/// <summary>
		/// Enabled is restored here because the Status 0 click disabled it.
		/// </summary>
		public void TrackFinished(  
		)
		{		
			Owner.Enabled = true;
			Owner.Status = 1;
			GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_Right, 1");
		}

		public void Click(  
		)
		{
		    if (Owner.Status == 0)
        	{
        		LevelScriptHelpers.Say("cannot_take_neft");
        		Owner.Status = 1;
        		Owner.Enabled = false;
        		LevelScriptHelpers.AvatarHelp("neft_use_cannon");
        		LevelScriptHelpers.ObjectEnable("l5Globus2_0");
        		return;
        	}
        	// Status 1 is set by both the refusal branch above and TrackFinished; this branch
        	// leaves Status and Enabled as they are.
        	if (Owner.Status == 1)
        	{
        		Owner.FlyToInvertory();
        		LevelScriptHelpers.StepProgress();
        		GameMap.Instance.AddScreenMessage("inv_add:neft.png, 18, 647,neft");
        		LevelScriptHelpers.AvatarHelp("read_neft_book");
        		
        		LevelScriptHelpers.StrikeoutNote("c6");
        	}
		}

		public void DoAction(  
		)
		{
			// DoAction runs with no Status or Enabled check, starting the path move, timer and
			// drop sound on each call.
			Owner.MoveOnPath = MoveTypes.PATH;
			Owner.AddTimer();
			Owner.PlaySound("HO/Sounds/library_book_drop.ogg", 2.666667f);
			LevelScriptHelpers.ObjectDisable("smallCannon");
			LevelScriptHelpers.ObjectDisable("l5Globus2_0");
			LevelScriptHelpers.AvatarHelp("take_neft_book");
			LevelScriptHelpers.ObjectDisable("l5Neft_0");
			LevelScriptHelpers.ObjectHideParticles("l5Neft_0", "Shine");
			LevelScriptHelpers.StepProgress();
			LevelScriptHelpers.Exec("Skip hide");
		}
	}
}
