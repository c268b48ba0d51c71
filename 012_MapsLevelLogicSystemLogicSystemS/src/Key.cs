/*
 * Moves a key entity through Status stages. A click at Status 0 refuses it, sets Status 1 and
 * disables it; DoAction sends it along its path; TrackFinished at the path's end sets Status 2 and
 * re-enables it. A click at Status 2 then takes it to inventory as Status 3, enables
 * l5Sunduk-niz02_0 and swaps note c8 for c9. polka's Tick can also start the path of l5Key_0 and
 * set its Status to 2.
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
	public class Key: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="Key"/> class.
		/// </summary>
		public Key(
			HOCollected ownerEntity
			)
			:
			base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				
				Click(  );
			};

			ownerEntity.TrackFinished += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				
				TrackFinished(  );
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

		public void Click(  
		)
		{
			// Each branch returns, so one click advances at most one stage; other Status values do
			// nothing.
			if (Owner.Enabled)
			{
    			if (Owner.Status == 0)
    			{
        			LevelScriptHelpers.Say("cannot_take_key");
        			Owner.Status = 1;
        			Owner.Enabled = false;
        			LevelScriptHelpers.AvatarHelp("key_use_cannon");
        			return;
    			}
    			if (Owner.Status == 2)
    			{
        			Owner.Status = 3;
        			// Enabled is set false after FlyToInvertory, so further clicks are ignored
        			// once the key is taken.
        			Owner.FlyToInvertory();
        			Owner.Enabled = false;
        			LevelScriptHelpers.StepProgress();
        			GameMap.Instance.AddScreenMessage("inv_add:key.png, 32, 657");
        			LevelScriptHelpers.ObjectEnable("l5Sunduk-niz02_0");
        			LevelScriptHelpers.AvatarHelp("use_key");
        			LevelScriptHelpers.StrikeoutNote("c8");
        			LevelScriptHelpers.AddSmallBlackNote("c9", "sunduk", 1);
        			return;
				}
			}
		}

		public void TrackFinished(  
		)
		{
			// Status 2 is the only value at which Click takes the key.
			Owner.Status = 2;
			Owner.Enabled = true;
			LevelScriptHelpers.AvatarHelp("take_key");
        	GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_Right, 1");
        	LevelScriptHelpers.ObjectSetStatus("PolkaSvechi_0", 99);
        	LevelScriptHelpers.ObjectSetStatus("l5Basketball_0", 99);

		}

		public void DoAction(  
		)
		{
			// Skipped only when the key is both disabled and still at Status 0; in every other
			// case the path move starts.
			if ((Owner.Enabled == true) || (Owner.Status != 0))
			{
				Owner.MoveOnPath = MoveTypes.PATH;
				Owner.AddTimer();
				Owner.PlaySound("HO/Sounds/library_key_drop.ogg", 1.8667f);
				LevelScriptHelpers.ObjectDisable("smallCannon");
				LevelScriptHelpers.ObjectDisable("l5Key_0");
				LevelScriptHelpers.ObjectHideParticles("l5Key_0", "Shine");
				LevelScriptHelpers.StepProgress();
				LevelScriptHelpers.Exec("Skip hide");
			}
		}
	}
}
