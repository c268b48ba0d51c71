/*
 * Plays a staged sequence on its owner. DoAction steps Status 1 to 2 (Run1), 2 to 3 (Run2), and 3
 * to 4, which disables smallCannon and l5Key_0. At Status 4, Tick watches the animation clock; on
 * the tick it crosses the trigger point, it starts the paths of l5Basketball_0 and l5Key_0 and
 * sets Status 5. AnimFinished then plays Run2 once and Run1 three times as Status runs from 5 to
 * 9, and Idle after that.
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
	public class polka: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="polka"/> class.
		/// </summary>
		public polka(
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

			ownerEntity.Tick += delegate( Entity __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;

				Tick(  );

			};

			ownerEntity.AnimFinished += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				AnimFinished(  );
			};

		}

		public HOCollected Owner
		{
			get{ return __ownerEntity; }
		}

		public void DoAction(  
		)
		{
			// Each branch returns, so one DoAction advances one stage.
			if (Owner.Status == 1)
			{
				Owner.Status = 2;
				Owner.SetAnimation("Run1");
				return;
			}
			if (Owner.Status == 2)
			{
				Owner.Status = 3;
				Owner.SetAnimation("Run2");
				return;
			}
			if (Owner.Status == 3)
			{
				Owner.Status = 4;
				LevelScriptHelpers.ObjectDisable("smallCannon");
				LevelScriptHelpers.ObjectDisable("l5Key_0");
				LevelScriptHelpers.ObjectHideParticles("l5Key_0", "Shine");
				LevelScriptHelpers.StepProgress();
				LevelScriptHelpers.Exec("Skip hide");
			}
		}

		public void Tick(  
		)
		{
			if (Owner.Status == 4)
      		{
        		// Takes AnimTime modulo 1.33333 and fires on the tick where that remainder crosses
        		// 1. With AnimTime 2.30 and TickDelta 0.05 the remainder is 0.96667, and 0.96667 +
        		// 0.05 = 1.01667, so it fires; with a remainder of 0.5 it does not.
        		float __mes_el_time = Owner.AnimTime % 1.33333f;
		        if (__mes_el_time < 1 && __mes_el_time + Entity.TickDelta >= 1)
        		{
            		HOCollected __bask = Entities.Instance.GetByName("l5Basketball_0") as HOCollected;
		            if (__bask != null)
        		    {
                		// The basketball moves only from Status 0, so it is not started twice.
                		if (__bask.Status == 0)
                		{
                    	    __bask.MoveOnPath = MoveTypes.PATH;
    	                	__bask.AddTimer();
        	            	__bask.Status = 2;
    	                }
                	}
                	HOCollected __key = Entities.Instance.GetByName("l5Key_0") as HOCollected;
                	if (__key != null)
                	{
    	                __key.MoveOnPath = MoveTypes.PATH;
        	            __key.AddTimer();
						__key.PlaySound("HO/Sounds/library_key_drop.ogg", 1.8667f);
            	        __key.Status = 2;
                	}
                	// Moving to Status 5 stops Tick from firing again.
                	Owner.Status = 5;
	                Owner.SetAnimation("Run2", false);
    	    	}
      		}
		}

		public void AnimFinished(  
		)
		{
		    if (Owner.Status == 5)
		    {
        		Owner.SetAnimation("Run2", false);
				Owner.Status = 6;
				return;
	        }
	        if (Owner.Status == 6)
	        {
                Owner.SetAnimation("Run1", false);
        		Owner.Status = 7;
				return;
	        }
	        if (Owner.Status == 7)
	        {
                Owner.SetAnimation("Run1", false);
        		Owner.Status = 8;
				return;
	        }
	        if (Owner.Status == 8)
	        {
                Owner.SetAnimation("Run1", false);
        		Owner.Status = 9;
				return;
	        }
            // Any other Status, including 9 at the end of the chain, plays Idle.
            Owner.SetAnimation("Idle", false);
		}
	}
}
