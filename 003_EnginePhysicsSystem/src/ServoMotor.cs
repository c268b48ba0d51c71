/*
 * Drives one rotation axis of a joint toward a desired angle on every update. OnUpdate first
 * clamps the target to the axis limits when limits are enabled, then takes one of two paths. With
 * a PhysX driver and a HingeJoint it sets the hinge spring (target angle, spring, damper), and
 * only when these differ from the current spring. Otherwise it asks the axis for a velocity
 * proportional to the angle error, capped by a maximum torque. Disabling or disposing the motor
 * while it is pushed to the world zeroes whichever drive was used, and the load and save methods
 * exchange the tuning values with TextBlock attributes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Engine.MathEx;
using Engine.Renderer;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.Utils;

namespace Engine.PhysicsSystem
{
	public sealed class ServoMotor : Motor
	{
		/// <summary>
		/// Joint that owns this motor. Dispose sets it to null, and the null check in Dispose then
		/// makes a second call skip the release steps.
		/// </summary>
		Joint joint;
		Joint.RotationAxis axis;

		//general
		Radian desiredAngle;

		//ode specific
		float odeMaxTorque = 10;
		/// <summary>
		/// Gain of the ODE path: the requested velocity is the angle error multiplied by this
		/// value.
		/// </summary>
		float odeVelocityMultiplier = 1;

		//PhysX specific
		float physX_springCoefficient = 10;
		float physX_damperCoefficient = 5;

		//internal
		bool checkedPhysX;
		/// <summary>
		/// Cache for UsePhysXMethod: checkedPhysX turns true on the first call and physX holds that
		/// result, and neither is reset afterwards.
		/// </summary>
		bool physX;

		/// <summary>
		/// Keeps the unsupported-driver warning to one per push; the PushedToWorld setter clears
		/// it.
		/// </summary>
		bool printedDriverSupportError;

		internal ServoMotor( Joint joint, Joint.RotationAxis axis )
			: base( Motor.Type.Servo )
		{
			this.joint = joint;
			this.axis = axis;

			// Registers the motor with its joint. Dispose undoes this through
			// _RemoveMotorInternal.
			joint._AddMotorInternal( this );
		}

		public override void Dispose()
		{
			if( joint != null )
			{
				// Releases the drive only when the motor is in the world: the hinge spring gets a
				// zero target and zero coefficients, or the axis gets zero velocity with zero
				// torque, so the joint stops being driven.
				if( PushedToWorld )
				{
					var hinge = joint as HingeJoint;
					if( UsePhysXMethod() && hinge != null )
						hinge.PhysX_SetSpring( 0, 0, 0 );
					else if( axis.IsDesiredVelocitySupported() )
						axis.SetDesiredVelocity( 0, 0 );
				}

				// Runs after the release above because that step still needs joint and axis, which
				// are cleared next.
				joint._RemoveMotorInternal( this );
				joint = null;
				axis = null;
			}
			base.Dispose();
		}

		//general
		[Category( "General" )]
		public Joint Joint
		{
			get { return joint; }
		}

		[Category( "General" )]
		public Joint.RotationAxis JointAxis
		{
			get { return axis; }
		}

		[Category( "Servo" ), DefaultValue( typeof( Radian ), "0" ), TypeConverter( typeof( RadianAsDegreeConverter ) )]
		public Radian DesiredAngle
		{
			get { return desiredAngle; }
			set { desiredAngle = value; }
		}

		//ode specific
		[Category( "Servo" ), DefaultValue( 10f )]
		public float ODE_MaxTorque
		{
			get { return odeMaxTorque; }
			set
			{
				// Negative torque is raised to zero, so -3 is stored as 0.
				if( value < 0 )
					value = 0;
				odeMaxTorque = value;
			}
		}

		[Category( "Servo" ), DefaultValue( 1f )]
		public float ODE_VelocityMultiplier
		{
			get { return odeVelocityMultiplier; }
			set { odeVelocityMultiplier = value; }
		}

		//PhysX specific
		[Category( "Servo" ), DefaultValue( 10f )]
		public float PhysX_SpringCoefficient
		{
			get { return physX_springCoefficient; }
			set { physX_springCoefficient = value; }
		}

		[Category( "Servo" ), DefaultValue( 5f )]
		public float PhysX_DamperCoefficient
		{
			get { return physX_damperCoefficient; }
			set { physX_damperCoefficient = value; }
		}

		protected override void OnSetEnabled()
		{
			base.OnSetEnabled();

			// Acts only when the motor is turned off. Turning it on does nothing here, and the
			// next OnUpdate applies the drive again.
			if( PushedToWorld && !Enabled && joint != null )
			{
				var hinge = joint as HingeJoint;
				if( UsePhysXMethod() && hinge != null )
					hinge.PhysX_SetSpring( 0, 0, 0 );
				else
				{
					if( JointAxis.IsDesiredVelocitySupported() )
						JointAxis.SetDesiredVelocity( 0, 0 );
				}
			}
		}

		public override string ToString()
		{
			string n = "Servo";
			if( !string.IsNullOrEmpty( Name ) )
				n += ": " + Name;
			return n;
		}

		protected internal override void OnCopyDataFrom( Motor source )
		{
			base.OnCopyDataFrom( source );

			// The source must be a ServoMotor, or the cast throws InvalidCastException. The values
			// go through the setters, so ODE_MaxTorque stays at zero or above.
			var s = (ServoMotor)source;
			DesiredAngle = s.desiredAngle;
			ODE_MaxTorque = s.ODE_MaxTorque;
			ODE_VelocityMultiplier = s.ODE_VelocityMultiplier;
			PhysX_SpringCoefficient = s.PhysX_SpringCoefficient;
			PhysX_DamperCoefficient = s.PhysX_DamperCoefficient;
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			//general
			if( block.IsAttributeExist( "desiredAngle" ) )
				DesiredAngle = Degree.Parse( block.GetAttribute( "desiredAngle" ) );

			//ode specific
			if( block.IsAttributeExist( "ode_maxTorque" ) )
				ODE_MaxTorque = float.Parse( block.GetAttribute( "ode_maxTorque" ) );
			if( block.IsAttributeExist( "ode_velocityMultiplier" ) )
				ODE_VelocityMultiplier = float.Parse( block.GetAttribute( "ode_velocityMultiplier" ) );
			// The short attribute names are read after the ode_ ones, so when both forms are
			// present the short name's value wins.
			if( block.IsAttributeExist( "maxTorque" ) )
				ODE_MaxTorque = float.Parse( block.GetAttribute( "maxTorque" ) );
			if( block.IsAttributeExist( "restoreMultiplier" ) )
				ODE_VelocityMultiplier = float.Parse( block.GetAttribute( "restoreMultiplier" ) );

			//PhysX specific
			if( block.IsAttributeExist( "physX_springCoefficient" ) )
				PhysX_SpringCoefficient = float.Parse( block.GetAttribute( "physX_springCoefficient" ) );
			if( block.IsAttributeExist( "physX_damperCoefficient" ) )
				PhysX_DamperCoefficient = float.Parse( block.GetAttribute( "physX_damperCoefficient" ) );

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			//general
			if( DesiredAngle != 0 )
				block.SetAttribute( "desiredAngle", DesiredAngle.InDegrees().ToString() );

			//ode specific
			block.SetAttribute( "ode_maxTorque", ODE_MaxTorque.ToString() );
			block.SetAttribute( "ode_velocityMultiplier", ODE_VelocityMultiplier.ToString() );

			//PhysX specific
			block.SetAttribute( "physX_springCoefficient", PhysX_SpringCoefficient.ToString() );
			block.SetAttribute( "physX_damperCoefficient", PhysX_DamperCoefficient.ToString() );
		}

		protected internal override void OnLoadWorldSerialization( TextBlock block )
		{
			base.OnLoadWorldSerialization( block );

			//general
			if( block.IsAttributeExist( "desiredAngle" ) )
				DesiredAngle = Degree.Parse( block.GetAttribute( "desiredAngle" ) ).InRadians();

			//ode specific
			if( block.IsAttributeExist( "ode_maxTorque" ) )
				ODE_MaxTorque = float.Parse( block.GetAttribute( "ode_maxTorque" ) );
			if( block.IsAttributeExist( "ode_velocityMultiplier" ) )
				ODE_VelocityMultiplier = float.Parse( block.GetAttribute( "ode_velocityMultiplier" ) );
			if( block.IsAttributeExist( "maxTorque" ) )
				ODE_MaxTorque = float.Parse( block.GetAttribute( "maxTorque" ) );
			if( block.IsAttributeExist( "restoreMultiplier" ) )
				ODE_VelocityMultiplier = float.Parse( block.GetAttribute( "restoreMultiplier" ) );

			//PhysX specific
			if( block.IsAttributeExist( "physX_springCoefficient" ) )
				PhysX_SpringCoefficient = float.Parse( block.GetAttribute( "physX_springCoefficient" ) );
			if( block.IsAttributeExist( "physX_damperCoefficient" ) )
				PhysX_DamperCoefficient = float.Parse( block.GetAttribute( "physX_damperCoefficient" ) );
		}

		protected internal override void OnSaveWorldSerialization( Motor motorDeclaration, TextBlock block )
		{
			base.OnSaveWorldSerialization( motorDeclaration, block );

			var d = (ServoMotor)motorDeclaration;

			//general
			if( DesiredAngle != d.DesiredAngle )
				block.SetAttribute( "desiredAngle", DesiredAngle.InDegrees().ToString() );

			//ode specific
			block.SetAttribute( "ode_maxTorque", ODE_MaxTorque.ToString() );
			block.SetAttribute( "ode_velocityMultiplier", ODE_VelocityMultiplier.ToString() );

			//PhysX specific
			block.SetAttribute( "physX_springCoefficient", PhysX_SpringCoefficient.ToString() );
			block.SetAttribute( "physX_damperCoefficient", PhysX_DamperCoefficient.ToString() );
		}

		public override bool PushedToWorld
		{
			get { return base.PushedToWorld; }
			set
			{
				base.PushedToWorld = value;
				// Clearing the flag lets the warning print again after each change of world state.
				printedDriverSupportError = false;
			}
		}

		//internal
		bool UsePhysXMethod()
		{
			// Reads the driver name once; any name containing "PhysX" selects the spring path.
			if( !checkedPhysX )
			{
				checkedPhysX = true;
				physX = PhysicsWorld.Instance.DriverName.Contains( "PhysX" );
			}
			return physX;
		}

		protected internal override void OnUpdate()
		{
			base.OnUpdate();

			var desired = DesiredAngle;
			// Example: with limits of -30° and 30°, a desired angle of 45° is driven as 30°.
			if( JointAxis.LimitsEnabled )
				MathFunctions.Clamp( ref desired, JointAxis.LimitLow, JointAxis.LimitHigh );

			var hinge = joint as HingeJoint;
			if( UsePhysXMethod() && hinge != null )
			{
				//PhysX machine instruments

				Radian target;
				float spring, damper;
				bool springGet = hinge.PhysX_GetSpring( out target, out spring, out damper );

				// Because of the 0.0001 tolerances, the spring is not set again each frame while
				// it already matches. A failed read always sets it.
				if( !springGet || Math.Abs( ( target - desired ).InRadians() ) > 0.0001f ||
					Math.Abs( spring - PhysX_SpringCoefficient ) > 0.0001f || Math.Abs( damper - PhysX_DamperCoefficient ) > 0.0001f )
				{
					hinge.PhysX_SetSpring( desired, PhysX_SpringCoefficient, PhysX_DamperCoefficient );
				}
			}
			else
			{
				//ODE machine instruments

				if( JointAxis.IsDesiredVelocitySupported() )
				{
					// Signed angle error. Example: desired 0.3 rad and current 0.1 rad give a
					// delta of 0.2 rad.
					Radian delta = desired - JointAxis.Angle;

					// Both bodies are woken when the error exceeds 0.5°. A delta of 0.02 rad
					// (about 1.15°) wakes them, while 0.005 rad (about 0.29°) does not.
					if( new Radian( (float)Math.Abs( delta ) ) > new Degree( .5f ).InRadians() )
					{
						Joint.Body1.Sleeping = false;
						Joint.Body2.Sleeping = false;
					}

					// Example: a delta of 0.2 with a multiplier of 1 requests a velocity of 0.2,
					// applied with at most ODE_MaxTorque.
					JointAxis.SetDesiredVelocity( delta * ODE_VelocityMultiplier, ODE_MaxTorque );
				}
				else
				{
					if( !printedDriverSupportError )
					{
						Log.Warning( "ServoMotor: Motor is not supportes {0} on {1}.", joint.ToString(), 
							PhysicsWorld.Instance.DriverName );
						printedDriverSupportError = true;
					}
				}
			}
		}

	}
}
