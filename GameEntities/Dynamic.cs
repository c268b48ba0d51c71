using System;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.PhysicsSystem;

namespace GameEntities
{
	/// <summary>
	/// A map object of the game that takes part in the play: it can be shot at, and it can die
	/// (leave the map).
	/// </summary>
	public class Dynamic : MapGeneralObject
	{
		public delegate void DoOnHitBulletDelegate( Dynamic entity, Vec3 position );
		public delegate void DoHitDelegate( Dynamic entity, Shape shape );

		/// <summary>Raised when a shot (of a cannon or a catapult) hits the object, with the point hit.</summary>
		public event DoOnHitBulletDelegate DoOnHitBullet;
		/// <summary>Raised when a body of the object's physics model collides, with the object's shape that was hit.</summary>
		public event DoHitDelegate DoHit;

		public Dynamic()
		{
		}

		protected override void OnPostCreate( bool loaded )
		{
			base.OnPostCreate( loaded );
			if( PhysicsModel != null )
			{
				foreach( Body body in PhysicsModel.Bodies )
					body.Collision += OnBodyCollision;
			}
		}

		void OnBodyCollision( ref CollisionEvent collisionEvent )
		{
			if( DoHit != null )
				DoHit( this, collisionEvent.ThisShape );
		}

		/// <summary>Called when a shot hits the object at the position.</summary>
		protected internal virtual void OnHitBullet( Vec3 position )
		{
			if( DoOnHitBullet != null )
				DoOnHitBullet( this, position );
		}

		/// <summary>The object dies: it leaves the map.</summary>
		public void Die()
		{
			SetForDeletion( true );
		}
	}
}
