// Stand-in for the engine's physics driver: its body. Forces handed to it are summed for the
// step; the step turns them and gravity into velocities, and velocities into a new pose.
using System;
using Engine.MathEx;
using Engine.PhysicsSystem;

namespace PhysicsDriver
{
	/// <summary>
	/// Sums the forces and torques applied between steps; Step saves them as lastForce and
	/// lastTorque, clears them, and for a body neither static nor sleeping turns them and gravity
	/// into damped velocities, then moves the position and turns the rotation by the angular
	/// velocity, renormalizing it.
	/// </summary>
	sealed class SimpleBody : Body
	{
		Vec3 force;
		Vec3 torque;

		/// <summary>The force and torque of the last step, which the body's joints carry.</summary>
		internal Vec3 lastForce;
		internal Vec3 lastTorque;

		public override bool PushedToWorld
		{
			get { return base.PushedToWorld; }
			set
			{
				base.PushedToWorld = value;
				SimplePhysicsWorld.Instance.worldBodies.Remove( this );
				if( value )
					SimplePhysicsWorld.Instance.worldBodies.Add( this );
			}
		}

		protected override void OnSetLinearVelocity()
		{
		}

		protected override void OnSetAngularVelocity()
		{
		}

		protected override void OnSetSleeping()
		{
		}

		protected override void OnSetLinearDamping()
		{
		}

		protected override void OnSetAngularDamping()
		{
		}

		protected override void OnSetEnableGravity()
		{
		}

		/// <summary>A solid sphere of the body's mass and of radius 1.</summary>
		float Inertia
		{
			get { return Math.Max( Mass, .0001f ) * .4f; }
		}

		public override Mat3 GetInertiaTensor()
		{
			return new Mat3( new Vec3( Inertia, 0, 0 ), new Vec3( 0, Inertia, 0 ), new Vec3( 0, 0, Inertia ) );
		}

		protected override void ApplyForce( ForceType type, ref Vec3 vector, ref Vec3 pos )
		{
			Vec3 globalVector = vector;
			if( type == ForceType.Local || type == ForceType.LocalTorque ||
				type == ForceType.LocalAtLocalPos || type == ForceType.LocalAtGlobalPos )
				globalVector = Rotation * vector;

			switch( type )
			{
			case ForceType.Local:
			case ForceType.Global:
				force += globalVector;
				break;
			case ForceType.LocalTorque:
			case ForceType.GlobalTorque:
				torque += globalVector;
				break;
			default:
				Vec3 globalPos = pos;
				if( type == ForceType.LocalAtLocalPos || type == ForceType.GlobalAtLocalPos )
					globalPos = Position + Rotation * pos;
				force += globalVector;
				torque += Vec3.Cross( globalPos - Position, globalVector );
				break;
			}
		}

		internal void Step( float delta, Vec3 gravity )
		{
			lastForce = force;
			lastTorque = torque;
			force = Vec3.Zero;
			torque = Vec3.Zero;
			if( Static || Sleeping )
				return;

			float mass = Math.Max( Mass, .0001f );
			Vec3 linear = LinearVelocity + lastForce * ( delta / mass );
			if( EnableGravity )
				linear += gravity * delta;
			Vec3 angular = AngularVelocity + lastTorque * ( delta / Inertia );
			linear *= Math.Max( 0, 1 - LinearDamping * delta );
			angular *= Math.Max( 0, 1 - AngularDamping * delta );

			Vec3 position = Position + linear * delta;
			Quat rotation = Rotation;
			float angle = angular.Length() * delta;
			if( angle != 0 )
			{
				Vec3 axis = angular.GetNormalize();
				float sin = (float)Math.Sin( angle * .5f );
				rotation = new Quat( axis.X * sin, axis.Y * sin, axis.Z * sin, (float)Math.Cos( angle * .5f ) ) * rotation;
				float length = (float)Math.Sqrt( rotation.X * rotation.X + rotation.Y * rotation.Y +
					rotation.Z * rotation.Z + rotation.W * rotation.W );
				rotation = new Quat( rotation.X / length, rotation.Y / length, rotation.Z / length, rotation.W / length );
			}
			UpdateDataFromLibrary( ref position, ref rotation, ref linear, ref angular, false );
		}
	}
}
