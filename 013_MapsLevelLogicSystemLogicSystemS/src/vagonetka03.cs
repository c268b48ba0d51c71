/*
 * Follows the same flow as vagonetka01, but for l6_almaz03_0. An enabled click calls
 * util.CheckAlmazState. PostCreated registers a timer and lifts the global help index on a World
 * load. TrackFinished swaps the hidden almaz mesh for the separate almaz object.
 */
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class vagonetka03 : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public vagonetka03( HOCollected ownerEntity ) : base( ownerEntity )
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
			Owner.AddTimer();
			// The timer is registered on every creation. Only a World-mode load raises
			// util.GlobalHelpIndex to the owner's HelpIndex, and only when that value is higher.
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
				util.CheckAlmazState();
			}
			
		}

		public void TrackFinished( )
		{
			if( util.ObjectHideMesh( Owner.Name, "almaz" ) )
			{
				util.ObjectShow( "l6_almaz03_0" );
				util.ObjectEnable( "l6_almaz03_0" );
				// Disabling the owner here, after a successful hide, stops further clicks from
				// calling CheckAlmazState.
				Owner.Enabled = false;
			}
		}

	}
}
