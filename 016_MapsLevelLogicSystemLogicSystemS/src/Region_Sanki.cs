/*
 * When an object whose lowercased name contains "holodilnik" enters the region, shows Appear
 * particles on l8_Holodilnik_0, saves and restores the object's positions if it is an HOCollected,
 * and arms a two-second countdown. Each Tick spends that countdown; when it runs out it hides
 * l8_Holodilnik_0, disables Krane, posts CloseKranWindow and clicks l8q_Sani_0.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class Region_Sanki : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private Engine.MapSystem.Region __ownerEntity;
		public Region_Sanki( Engine.MapSystem.Region ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.ObjectIn += delegate( Engine.EntitySystem.Entity __entity, Engine.MapSystem.MapObject obj ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) ObjectIn(obj); };
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) PostCreated( loaded ); };
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) Tick(); };
		}
		public Engine.MapSystem.Region Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Seconds left until the finishing step; a value at or below zero means idle. Example: 2
		/// with 0.5-second ticks reaches 0 and fires on the fourth tick.
		/// </summary>
		float particleTime = -1;

		public void ObjectIn( Engine.MapSystem.MapObject obj )
		{
			if ( obj != null && obj.Name.ToLower().Contains( "holodilnik" ) )
			{
				util.Exec( "Skip hide" );
				particleTime = 2;
				util.ObjectShowParticles( "l8_Holodilnik_0", "Appear" );

				GameEntities.HOCollected h = obj as GameEntities.HOCollected;
				if ( h != null )
				{
					h.SavePositions();
					h.RestorePositions();
				}
				util.AvatarHelp( "move_holodilnik" );
			}
		}

		public void PostCreated( bool loaded )
		{
			Owner.AddTimer();
		}
		public void Tick()
		{
			if ( particleTime > 0 )
			{
				particleTime -= Engine.EntitySystem.Entity.TickDelta;
				// Runs once per entry: afterwards particleTime is not positive, so nothing fires
				// again until ObjectIn sets it back to 2.
				if ( particleTime <= 0 )
				{
					util.ObjectHide( "l8_Holodilnik_0" );
					util.ObjectDisable( "Krane" );
					GameEntities.GameMap.Instance.AddScreenMessage( "CloseKranWindow" );

					GameEntities.HOCollected hh = Engine.EntitySystem.Entities.Instance.GetByName( "l8q_Sani_0" ) as GameEntities.HOCollected;
					if ( hh != null )
						hh.OnClick();
				}
			}
		}
	}
}
