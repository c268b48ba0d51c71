/*
 * Moves one clickable object through a numbered Status. While the owner is enabled, a click at
 * Status 0 or 1 passes a key to util.Say, Status 2 calls util.CheckAlmazSet, and Status 3 starts a
 * spin that each Tick advances. Status 4 stops the spin and moves the owner to Status 5. The
 * constructor routes the owner's Click, PostCreated and Tick events here, and skips them while
 * LogicSystemManager.Instance is null.
 */
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;
using Engine.MathEx;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class almaz : LogicEntityObject
	{
		private HOCollected __ownerEntity;
		private bool rotationOn;
		/// <summary>
		/// Accumulated spin angle. It grows by 150 per second of tick time, so a 0.02 tick adds 3.
		/// </summary>
		private float rotationAngle;

		public almaz( HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate ( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;

				Click();
			};

			ownerEntity.PostCreated += delegate ( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance == null )
					return;

				PostCreated( loaded );
			};

			ownerEntity.Tick += delegate ( Entity __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;

				Tick();
			};
		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click( )
		{
			if( Owner.Enabled )
			{
				if( Owner.Status == 0 )
				{
					util.Say("almaz_not_all");
				}
				else if ( Owner.Status == 1 )
				{
					util.Say("almaz_set");
				}
				else if ( Owner.Status == 2 )
				{
					util.CheckAlmazSet();
				}
				else if ( Owner.Status == 3 )
				{
					rotationOn = true;
				}
			}
			// This check sits outside the Enabled test, so Status 4 stops the spin and becomes 5
			// even on a disabled owner.
			if ( Owner.Status == 4 )
			{
				rotationOn = false;
				Owner.Status = 5;
			}
		}

		public void PostCreated( bool loaded )
		{
			Owner.AddTimer();

			// Only a World-mode load raises util.GlobalHelpIndex, keeping the largest HelpIndex
			// among the objects created.
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
			{
				if( util.GlobalHelpIndex < Owner.HelpIndex )
				{
					util.GlobalHelpIndex = Owner.HelpIndex;
				}
			}
		}

		public void Tick( )
		{
			if ( rotationOn )
			{
				rotationAngle += Entity.TickDelta * 150.0f;
				util.ObjectRotate( Owner, new Angles( 0.0f, 0.0f, rotationAngle ).ToQuat() );
			}
		}
	}
}
