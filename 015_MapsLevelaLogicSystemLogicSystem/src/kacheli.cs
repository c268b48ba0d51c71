/*
 * Runs a staged ride of its HOCollected owner along named MapCurve paths, with Status as the stage
 * counter shared by Click and TrackFinished. The first click (Status 0) starts MapCurve_SmallBegin
 * and adds a timer. Each TrackFinished then picks the next curve and Status, going out through
 * Small, MiddleBegin, Middle, BigBegin and Big, then back through the same curves in reverse using
 * MoveOut from each curve's end. Clicks at Status 2 or 5 only disable the owner and set Status 3
 * or 6. At Status 13 the timer is removed and Status ends at 14.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.SoundSystem;
using Engine.FileSystem;
using Engine.UISystem;
using Engine.MapSystem;
using GameCommon;
using GameEntities;

using util = Maps_Level__LogicSystem_LogicSystemScripts.util;

namespace Maps_Level_a_LogicSystem_LogicSystemScripts
{
	public class kacheli : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public kacheli( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) Click(); };
			ownerEntity.TrackFinished += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) TrackFinished(); };
		}

		public new HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
			if( Owner.Status == 0 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_SmallBegin" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.Move;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = 0;
				Owner.Enabled = false;

				// Status 1 tells TrackFinished that SmallBegin is the curve just finished.
				Owner.Status = 1;
				// Paired with RemoveTimer in the Status 13 branch of TrackFinished, the last
				// stage.
				Owner.AddTimer();
			}
			else if( Owner.Status == 2 )
			{
				Owner.Enabled = false;
				Owner.Status = 3;
			}
			else if( Owner.Status == 5 )
			{
				Owner.Enabled = false;
				Owner.Status = 6;
			}
		}

		public void TrackFinished()
		{
			// Each branch sets curve, move mode, rotation and MoveTime and then advances Status.
			// Because the branches are else-ifs, only one runs per call: Status 1 becomes 3, and
			// the Status 3 branch waits for the next TrackFinished.
			if( Owner.Status == 1 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_Small" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.MoveLoop;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = 0;
				Owner.Status = 3;
			}
			else if( Owner.Status == 3 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_MiddleBegin" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.Move;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = 0;
				Owner.Status = 4;
			}
			else if( Owner.Status == 4 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_Middle" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.MoveLoop;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = 0;
				// Status goes from 4 straight to 6, so the next TrackFinished continues with
				// BigBegin.
				Owner.Status = 6;
			}
			else if( Owner.Status == 6 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_BigBegin" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.Move;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = 0;
				Owner.Status = 7;

				// Starting l7a_Shark_0 drives the shark class, whose Tick later moves the Pinguin
				// attachment off l7a_Kacheli_0. The owner is marked collected here, before the
				// return trip.
				util.ObjectSetMoveOnPath( "l7a_Shark_0", MoveTypes.Move );
				Owner.PlaySound( "HO/Sounds/hold_shark_pinguin.ogg" );
				Owner.Collected = true;
			}
			else if( Owner.Status == 7 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_Big" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.Move;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = 0;
				Owner.Status = 107;
			}
			else if( Owner.Status == 107 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_Big" ) as MapCurve;
				// The return leg starts each curve at GetCurveMaxTime with MoveOut, running it
				// from its end. MapCurve_Big is used twice: forward with Move at Status 7,
				// backward here at 107.
				Owner.MoveOnPath = MoveTypes.MoveOut;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = Owner.MapCurve.GetCurveMaxTime();

				Owner.Status = 8;
			}
			else if( Owner.Status == 8 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_BigBegin" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.MoveOut;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = Owner.MapCurve.GetCurveMaxTime();

				Owner.Status = 9;
			}
			else if( Owner.Status == 9 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_Middle" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.MoveOut;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = Owner.MapCurve.GetCurveMaxTime();

				Owner.Status = 10;
			}
			else if( Owner.Status == 10 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_MiddleBegin" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.MoveOut;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = Owner.MapCurve.GetCurveMaxTime();

				Owner.Status = 11;
			}
			else if( Owner.Status == 11 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_Small" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.MoveOut;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = Owner.MapCurve.GetCurveMaxTime();

				Owner.Status = 12;
			}
			else if( Owner.Status == 12 )
			{
				Owner.MapCurve = Entities.Instance.GetByName( "MapCurve_SmallBegin" ) as MapCurve;
				Owner.MoveOnPath = MoveTypes.MoveOut;
				Owner.RotateOnPath = RotateTypes.Track;
				Owner.MoveTime = Owner.MapCurve.GetCurveMaxTime();

				Owner.Status = 13;
			}
			else if( Owner.Status == 13 )
			{
				// Final stage: the timer added by the first click is removed, and no branch
				// matches Status 14.
				Owner.RemoveTimer();
				Owner.Status = 14;
			}
		}
	}
}
