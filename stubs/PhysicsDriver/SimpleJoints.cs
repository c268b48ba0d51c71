// Stand-in for the engine's physics driver: its joints and their axes. A joint breaks when the
// bodies it joins are pushed apart by a force or torque above its break limits; a rotation axis
// measures the turn of the first body against the second, and drives that turn to a desired
// velocity for the motors. Its sign is the one GearedMotor's torques imply (+ on the first body,
// - on the second).
using System;
using Engine.MathEx;
using Engine.PhysicsSystem;

namespace PhysicsDriver
{
	static class JointBreaking
	{
		/// <summary>Whether the force or torque that pulls the bodies apart is above the joint's limits.</summary>
		public static bool IsOverLimits( Joint joint )
		{
			SimpleBody body1 = (SimpleBody)joint.Body1;
			SimpleBody body2 = (SimpleBody)joint.Body2;
			float force = ( body2.lastForce - body1.lastForce ).Length();
			float torque = ( body2.lastTorque - body1.lastTorque ).Length();
			return ( joint.BreakMaxForce != 0 && force > joint.BreakMaxForce ) ||
				( joint.BreakMaxTorque != 0 && torque > joint.BreakMaxTorque );
		}
	}

	sealed class SimpleRotationAxis : Joint.RotationAxis
	{
		Radian desiredVelocity;
		float desiredMaxTorque;

		/// <summary>The turn of the first body against the second about this axis.</summary>
		public override Radian Angle
		{
			get
			{
				Quat relative = Joint.Body2.Rotation.GetInverse() * Joint.Body1.Rotation;
				Vec3 axis = Direction;
				float sin = relative.X * axis.X + relative.Y * axis.Y + relative.Z * axis.Z;
				return new Radian( 2 * (float)Math.Atan2( sin, relative.W ) );
			}
		}

		public override Radian Velocity
		{
			get
			{
				Vec3 relative = Joint.Body1.AngularVelocity - Joint.Body2.AngularVelocity;
				return new Radian( relative.X * Direction.X + relative.Y * Direction.Y + relative.Z * Direction.Z );
			}
		}

		public override bool IsDesiredVelocitySupported()
		{
			return true;
		}

		public override void SetDesiredVelocity( Radian velocity, float maxTorque )
		{
			desiredVelocity = velocity;
			desiredMaxTorque = maxTorque;
			SimplePhysicsWorld.Instance.drivenAxes.Remove( this );
			if( maxTorque != 0 )
				SimplePhysicsWorld.Instance.drivenAxes.Add( this );
		}

		/// <summary>Turns the second body about the axis so that the axis turns at the desired velocity.</summary>
		internal void ApplyDesiredVelocity()
		{
			Body body = Joint.Body2;
			if( Joint.Broken || !Joint.PushedToWorld || body.Static )
				return;
			float change = (float)desiredVelocity - (float)Velocity;
			body.AngularVelocity -= Direction * change;
		}
	}

	sealed class SimpleTranslationAxis : Joint.TranslationAxis
	{
	}

	sealed class SimpleHingeJoint : HingeJoint
	{
		public SimpleHingeJoint( Body body1, Body body2 )
			: base( body1, body2, new SimpleRotationAxis() )
		{
		}

		protected override void OnSetBroken()
		{
		}

		protected override bool OnUpdateBreakState()
		{
			return JointBreaking.IsOverLimits( this );
		}

		public override bool IsStability()
		{
			return true;
		}
	}

	sealed class SimpleUniversalJoint : UniversalJoint
	{
		public SimpleUniversalJoint( Body body1, Body body2 )
			: base( body1, body2, new SimpleRotationAxis(), new SimpleRotationAxis() )
		{
		}

		protected override void OnSetBroken()
		{
		}

		protected override bool OnUpdateBreakState()
		{
			return JointBreaking.IsOverLimits( this );
		}

		public override bool IsStability()
		{
			return true;
		}
	}

	sealed class SimpleHinge2Joint : Hinge2Joint
	{
		public SimpleHinge2Joint( Body body1, Body body2 )
			: base( body1, body2, new SimpleRotationAxis(), new SimpleRotationAxis() )
		{
		}

		protected override void OnSetBroken()
		{
		}

		protected override bool OnUpdateBreakState()
		{
			return JointBreaking.IsOverLimits( this );
		}

		public override bool IsStability()
		{
			return true;
		}
	}

	sealed class SimpleBallJoint : BallJoint
	{
		public SimpleBallJoint( Body body1, Body body2 )
			: base( body1, body2, new SimpleRotationAxis(), new SimpleRotationAxis(), new SimpleRotationAxis() )
		{
		}

		protected override void OnSetBroken()
		{
		}

		protected override bool OnUpdateBreakState()
		{
			return JointBreaking.IsOverLimits( this );
		}

		public override bool IsStability()
		{
			return true;
		}
	}

	sealed class SimpleSliderJoint : SliderJoint
	{
		public SimpleSliderJoint( Body body1, Body body2 )
			: base( body1, body2, new SimpleTranslationAxis() )
		{
		}

		protected override void OnSetBroken()
		{
		}

		protected override bool OnUpdateBreakState()
		{
			return JointBreaking.IsOverLimits( this );
		}
	}

	sealed class SimpleFixedJoint : FixedJoint
	{
		public SimpleFixedJoint( Body body1, Body body2 )
			: base( body1, body2 )
		{
		}

		protected override void OnSetBroken()
		{
		}

		protected override bool OnUpdateBreakState()
		{
			return JointBreaking.IsOverLimits( this );
		}
	}
}
