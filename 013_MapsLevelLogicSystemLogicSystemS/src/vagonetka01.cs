/*
 * Links the vagonetka01 object to l6_almaz01_0. Clicking it while enabled calls
 * util.CheckAlmazState. When its track finishes, it hides its almaz mesh and shows and enables
 * l6_almaz01_0. PostCreated registers a timer and lifts the global help index on a World load.
 */
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class vagonetka01 : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public vagonetka01( HOCollected ownerEntity ) : base( ownerEntity )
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
			// Registers the owner's timer before the help index step, on every creation, not only
			// saved-game loads.
			Owner.AddTimer();
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
			{
				if( util.GlobalHelpIndex < Owner.HelpIndex )
				{
					util.GlobalHelpIndex = Owner.HelpIndex;
				}
			}
		}

		public void Click( )
		{
			if( Owner.Enabled )
			{
				// Enabled is cleared in TrackFinished, so clicks stop reaching this call once the
				// almaz has been shown.
				util.CheckAlmazState();
			}
			
		}

		public void TrackFinished( )
		{
			// The almaz appears and the owner is disabled only when ObjectHideMesh reports
			// success. Otherwise the owner stays enabled and can be clicked again.
			if( util.ObjectHideMesh( Owner.Name, "almaz" ) )
			{
				util.ObjectShow( "l6_almaz01_0" );
				util.ObjectEnable( "l6_almaz01_0" );
				Owner.Enabled = false;
			}
		}
	}
}
