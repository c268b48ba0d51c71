/*
 * Holds the shared data of a joint with one anchor point and one rotation axis, for subclasses
 * that bind it to a physics library. Changing Anchor recreates the joint in the world, while
 * UpdateDataFromLibrary writes the fields without recreating. Copying, loading and saving use an
 * "anchor" attribute and an "axis" child block. The PhysX spring and motor methods are virtual
 * defaults that only log a warning. The getters also zero their outputs and return false, so
 * callers can tell that nothing was read.
 */
#region Using Directives

using System;
using System.ComponentModel;
using Engine.MathEx;
using Engine.Utils;

#endregion Using Directives

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Hinge joint.
	/// </summary>
	public abstract class HingeJoint : Joint
	{
		Vec3 anchor;
		RotationAxis axis;

		protected HingeJoint( Body body1, Body body2, RotationAxis axis )
			: base( Type.Hinge, body1, body2 )
		{
			// The subclass supplies the axis, and _InitInternal attaches it to this joint.
			this.axis = axis;
			axis._InitInternal( this );
		}

		[Category( "General" )]
		public Vec3 Anchor
		{
			get { return anchor; }
			set 
			{ 
				anchor = value;
				ReCreateInWorld();
			}
		}

		[Category( "General" )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		public RotationAxis Axis
		{
			get { return axis; }
		}

		public override string ToString()
		{
			string s = @"Hinge";
			if( !string.IsNullOrEmpty( Name ) )
				s += ": " + Name;
			return s;
		}

		/// <summary>
		/// Once the joint is broken, the first body's position stands in for the anchor.
		/// </summary>
		public override Vec3 GetPosition()
		{
			if( Broken )
				return Body1.Position;
			return Anchor;
		}

		/// <summary>
		/// Bypasses the Anchor setter and the axis Direction property, so syncing from the library
		/// does not recreate the joint.
		/// </summary>
		protected void UpdateDataFromLibrary( ref Vec3 anchor, ref Vec3 axisDirection )
		{
			this.anchor = anchor;
			this.axis.direction = axisDirection;
		}

		protected internal override void OnCopyDataFrom( Joint source )
		{
			base.OnCopyDataFrom( source );

			HingeJoint sourceHinge = (HingeJoint)source;

			// The setter recreates the joint; the axis data is then copied into the existing axis
			// object rather than replacing it.
			Anchor = sourceHinge.anchor;

			Axis._CopyDataFromInternal( sourceHinge.Axis );
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			// A missing attribute or axis block keeps the current value, and a failed axis load
			// fails the whole load after the anchor may already have been set.
			if( block.IsAttributeExist( "anchor" ) )
				Anchor = Vec3.Parse( block.GetAttribute( "anchor" ) );

			TextBlock axisBlock = block.FindChild( "axis" );
			if( axisBlock != null )
			{
				if( !Axis._LoadInternal( axisBlock, modelFileName ) )
					return false;
			}

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			block.SetAttribute( "anchor", Anchor.ToString() );

			TextBlock axisBlock = block.AddChild( "axis" );
			Axis._SaveInternal( axisBlock );
		}

		protected override void OnDebugRender( DebugGeometry debugGeometry, float timeInterpolate, float alpha, bool simpleGeometry )
		{
			base.OnDebugRender( debugGeometry, timeInterpolate, alpha, simpleGeometry );

			// Draws the axis through the anchor, half the direction on each side, so a unit
			// direction gives a line one unit long.
			if( !Broken )
			{
				Vec3 anchorPos = Anchor;
				Vec3 v = Axis.Direction * 0.5f;
				debugGeometry.AddLine( anchorPos - v, anchorPos + v );
			}
		}

		/// <summary>
		/// The single axis has index 1; every other index returns null, matching GetAxisIndex,
		/// which returns -1 for any other axis.
		/// </summary>
		public override BaseAxis GetAxisByIndex( int index )
		{
			if( index == 1 )
				return axis;
			return null;
		}

		public override int GetAxisIndex( BaseAxis axis )
		{
			if( this.axis == axis )
				return 1;
			return -1;
		}

		protected internal override void OnResetTransformFromModelDeclaration( Joint declarationJoint, ref Vec3 position, ref Quat rotation )
		{
			base.OnResetTransformFromModelDeclaration( declarationJoint, ref position, ref rotation );
			HingeJoint j = (HingeJoint)declarationJoint;
			// The anchor is position plus the declared anchor transformed by rotation; the axis
			// direction is transformed by rotation alone, since a direction carries no position.
			Anchor = position + j.Anchor * rotation;
			Axis.Direction = j.Axis.Direction * rotation;
		}

		/// <summary>
		/// The desired target angle the hinge will move towards.
		/// </summary>
		public virtual void PhysX_SetSpring( Radian targetAngle, float spring, float damper )
		{
			// The default only warns, and no spring is applied.
			Log.Warning( "Joint: PhysX_SetSpring: Spring is not supported on {0}.", PhysicsWorld.Instance.DriverName );
		}

		/// <summary>
		/// Returns false with all outputs zeroed, which means no spring settings were read.
		/// </summary>
		public virtual bool PhysX_GetSpring( out Radian targetAngle, out float spring, out float damper )
		{
			Log.Warning( "Joint: PhysX_GetSpring: Spring is not supported on {0}.", PhysicsWorld.Instance.DriverName );
			targetAngle = 0;
			spring = 0;
			damper = 0;
			return false;
		}

		/// <summary>
		/// Hinge motor controls. Lets you set the target angular velocity with a given maximum torque for the motor.
		/// If freeSpinmotorFreeSpin flag is set it tries to spin the bodies joined about direction of set Axis and spin at targetVelocity. 
		/// The maximum torque allowed is set by maxForce, the motor will at most apply 
		/// this amount of torque to achieve the target velocity.
		/// </summary>
		public virtual void PhysX_SetMotor( float targetVelocity, float maxForce, bool freeSpin )
		{
			// The default only warns, and no motor is set on the joint.
			Log.Warning( "Joint: PhysX_SetMotor: Motor is not supported on {0}.", PhysicsWorld.Instance.DriverName );
		}

		/// <summary>
		/// Returns false with zero velocity, zero force and freeSpin false.
		/// </summary>
		public virtual bool PhysX_GetMotor( out float targetVelocity, out float maxForce, out bool freeSpin )
		{
			Log.Warning( "Joint: PhysX_GetMotor: Motor is not supported on {0}.", PhysicsWorld.Instance.DriverName );
			targetVelocity = 0;
			maxForce = 0;
			freeSpin = false;
			return false;
		}
	}
}
