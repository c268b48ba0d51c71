/*
 * Implements a throttle-driven motor on one rotation axis of a joint. Each update compares the
 * axis velocity with MaxVelocity and applies equal and opposite global torques to the joint's two
 * bodies. The motor registers with its joint on construction and unregisters on Dispose. Throttle,
 * MaxVelocity and MaxTorque are persisted in degrees-based text blocks, both for declarations and
 * for world state.
 */
#region Using Directives

using System;
using System.ComponentModel;
using Engine.MathEx;
using Engine.Utils;

#endregion

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// The class similar to ODE angular motor (dJointAngularMotor).
	/// </summary>
	public sealed class GearedMotor : Motor
	{
		Joint joint;
		Joint.RotationAxis jointAxis;

		Radian maxVelocity = (Radian)new Degree( 10.0f );
		float throttle = 0.0f;
		float maxTorque = 10.0f;

		/// <summary>
		/// Set once the physics library reports no axis velocity; it stops further updates until
		/// PushedToWorld is assigned again.
		/// </summary>
		bool doWarningUnsupported;

		/////////////////////////////////////////

		internal GearedMotor( Joint joint, Joint.RotationAxis jointAxis )
			: base( Type.Geared )
		{
			this.joint = joint;
			this.jointAxis = jointAxis;
			// Registration is undone only in Dispose, which also clears the joint references so a
			// second Dispose does nothing.
			joint._AddMotorInternal( this );
		}

		public override void Dispose()
		{
			base.Dispose();

			if( joint != null )
			{
				joint._RemoveMotorInternal( this );
				joint = null;
				jointAxis = null;
			}
		}

		/// <summary>
		/// Gets motor's joint.
		/// </summary>
		[Category( "General" )]
		public Joint Joint
		{
			get { return joint; }
		}

		/// <summary>
		/// Gets motor's joint axis.
		/// </summary>
		[Category( "General" )]
		public Joint.RotationAxis JointAxis
		{
			get { return jointAxis; }
		}

		[Category( "General" )]
		[DefaultValue( 0.0f )]
		[EditorLimitsRange( -1.0f, 1.0f )]
		[Editor( typeof( SingleValueEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		public float Throttle
		{
			get { return throttle; }
			set
			{
				// Keeps throttle in [-1, 1]: 1 drives toward +MaxVelocity, -1 toward -MaxVelocity,
				// 0 brakes toward rest.
				MathFunctions.Clamp( ref value, -1.0f, 1.0f );
				throttle = value;
			}
		}

		[Category( "General" )]
		[TypeConverter( typeof( RadianAsDegreeConverter ) )]
		public Radian MaxVelocity
		{
			get { return maxVelocity; }
			set
			{
				// The 0.001 radian floor keeps the division in OnUpdate away from zero.
				if( value < (Radian).001f )
					value = (Radian).001f;
				maxVelocity = value;
			}
		}

		[Category( "General" )]
		[DefaultValue( 10.0f )]
		public float MaxTorque
		{
			get { return maxTorque; }
			set { maxTorque = value; }
		}

		/// <summary>
		/// Returns string representation of this object.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this instance.</returns>
		public override string ToString()
		{
			string n = "Geared";
			if( !string.IsNullOrEmpty( Name ) )
				n += ": " + Name;
			return n;
		}

		protected internal override void OnCopyDataFrom( Motor source )
		{
			base.OnCopyDataFrom( source );
			GearedMotor s = (GearedMotor)source;
			MaxVelocity = s.maxVelocity;
			MaxTorque = s.maxTorque;
			Throttle = s.throttle;
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			if( block.IsAttributeExist( "maxVelocity" ) )
				MaxVelocity = (Radian)Degree.Parse( block.GetAttribute( "maxVelocity" ) );
			if( block.IsAttributeExist( "maxTorque" ) )
				MaxTorque = float.Parse( block.GetAttribute( "maxTorque" ) );
			if( block.IsAttributeExist( "throttle" ) )
				Throttle = float.Parse( block.GetAttribute( "throttle" ) );

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			block.SetAttribute( "maxVelocity", MaxVelocity.InDegrees().ToString() );
			block.SetAttribute( "maxTorque", MaxTorque.ToString() );
			// Throttle is omitted at its default of 0, while velocity and torque are always
			// written.
			if( Throttle != 0 )
				block.SetAttribute( "throttle", Throttle.ToString() );
		}

		protected internal override void OnLoadWorldSerialization( TextBlock block )
		{
			base.OnLoadWorldSerialization( block );

			if( block.IsAttributeExist( "maxVelocity" ) )
				MaxVelocity = Degree.Parse( block.GetAttribute( "maxVelocity" ) ).InRadians();
			if( block.IsAttributeExist( "maxTorque" ) )
				MaxTorque = float.Parse( block.GetAttribute( "maxTorque" ) );
			if( block.IsAttributeExist( "throttle" ) )
				Throttle = float.Parse( block.GetAttribute( "throttle" ) );
		}

		protected internal override void OnSaveWorldSerialization( Motor motorDeclaration,
			TextBlock block )
		{
			base.OnSaveWorldSerialization( motorDeclaration, block );

			GearedMotor declarationObject = (GearedMotor)motorDeclaration;

			block.SetAttribute( "maxVelocity", MaxVelocity.InDegrees().ToString() );
			block.SetAttribute( "maxTorque", MaxTorque.ToString() );
			// Only a throttle that differs from the declaration is saved, so unchanged motors load
			// the declaration's value.
			if( Throttle != declarationObject.Throttle )
				block.SetAttribute( "throttle", Throttle.ToString() );
		}

		public override bool PushedToWorld
		{
			get { return base.PushedToWorld; }
			set
			{
				base.PushedToWorld = value;
				// Any push or removal re-enables updates, so an unsupported-velocity warning is
				// logged at most once per push.
				doWarningUnsupported = false;
			}
		}

		protected internal override void OnUpdate()
		{
			base.OnUpdate();

			// No torque is applied to joints that report themselves unstable.
			if( !Joint.IsStability() )
				return;

			if( doWarningUnsupported )
				return;

			float currentVelocity = (float)JointAxis.Velocity;
			// float.MinValue is the sentinel for an axis whose velocity the physics library cannot
			// supply.
			if( currentVelocity == float.MinValue )
			{
				Log.Warning( "GearedMotor: Motor with \"{0}\" are not supported for " +
					"this physics library.", joint.ToString() );
				doWarningUnsupported = true;
				return;
			}

			// With MaxVelocity 10 degrees (0.1745 rad) and an axis velocity of 0.0873 rad/s,
			// relative velocity is 0.5. With throttle 1 and MaxTorque 10, the torque is 10 × (1 −
			// 0.5) = 5.
			float relativeVelocity = (float)( (Radian)currentVelocity / (float)MaxVelocity );
			MathFunctions.Clamp( ref relativeVelocity, -1, 1 );

			float torqueAmount = MaxTorque * ( throttle - relativeVelocity );

			// Torques of 0.01 or less are skipped, and broken joints receive none.
			if( Math.Abs( torqueAmount ) > .01f && !joint.Broken )
			{
				Vec3 f = JointAxis.Direction * torqueAmount;
				// Body2 gets the negated torque, so the pair receives no net torque from the
				// motor.
				Joint.Body1.AddForce( ForceType.GlobalTorque, 0, f, Vec3.Zero );
				Joint.Body2.AddForce( ForceType.GlobalTorque, 0, -f, Vec3.Zero );
			}
		}
	}
}
