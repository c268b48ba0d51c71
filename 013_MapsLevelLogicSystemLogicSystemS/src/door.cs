/*
 * Handles a door object that acts once its Status reaches 1: a click sends it along its path and
 * sets Status 2. When the track finishes, it releases the pedestal and almaz objects, hides itself
 * and shows the next objects of the scene. On a map load PostCreated resets Status to 0. Otherwise
 * postament.Tick enables the door, sets Status 1 and clicks it.
 */
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class door : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public door( HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.PostCreated += delegate ( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance == null )
					return;

				PostCreated( loaded );
			};

			ownerEntity.Click += delegate ( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;

				Click();
			};

			ownerEntity.TrackFinished += delegate ( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;

				TrackFinished();
			};
		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}



		public void PostCreated( bool loaded )
		{
			// Any mode other than Map raises the global help index here, not only World as in the
			// other handlers.
			if( EntitySystemWorld.Instance.SerializationMode != SerializationModes.Map )
			{
				if( util.GlobalHelpIndex < Owner.HelpIndex )
				{
					util.GlobalHelpIndex = Owner.HelpIndex;
				}
			}
			else
			{
				// On map loading, the status resets to 0 so the door waits for the pedestal.
				Owner.Status = 0;
			}

			Owner.AddTimer();
		}

		public void Click( )
		{
			if( Owner.Enabled )
			{
				if( Owner.Status == 1 )
				{
					Owner.MoveOnPath = MoveTypes.PositiveDirection;
					// Status 2 no longer matches the check above, so a second click cannot restart
					// the move.
					Owner.Status = 2;
				}
			}
		}

		public void TrackFinished( )
		{
			// Each listed object gets Status 1 and a click while it is still enabled.
			// postament.Click and almaz.Click act only on enabled owners, and ObjectsDisable runs
			// only after this loop.
			string[] lens = new string[] { "l6_Postament01_0", "l6_Postament02_0", "l6_Postament03_0", "l6_Postament04_0", "l6_almaz_0", "l6_almaz01_0", "l6_almaz02_0", "l6_almaz03_0" };
			foreach( string objName in lens )
			{
				util.ObjectChangeStatusAndClick( objName, 1 );
			}
			util.StepProgress();
			util.ObjectsDisable( lens );
			Owner.Enabled = false;
			util.ObjectHide( Owner.Name );
			util.ObjectShow( "l6_door2_0" );
			util.ObjectShow( "l6_Kompas_0" );
			util.ObjectShow( "l6_Sunduk-niz_0" );
			util.ObjectShow( "l6_Sunduk-verh_0" );
			util.ObjectEnable( "l6_Sunduk-verh_0" );
			util.VisibleQuestionMark( "l6_Sunduk-verh_0", true );
			util.ObjectEnable( "l6_Dragon02" );
			util.AvatarHelp(string.Empty);
		}

	}
}
