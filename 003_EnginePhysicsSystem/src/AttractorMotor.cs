/*
 * Couples two bodies with a force that pulls each toward the other on every update. The
 * constructor registers the motor with both bodies and Dispose unregisters it. OnUpdate scales the
 * pull by their combined mass times Strength and by the distance between them raised to Exponent.
 * The load, save, copy and world-serialization overrides carry only Strength and Exponent, and the
 * save paths write just the values that differ from a baseline.
 */
using System;
using System.ComponentModel;
using Engine.MathEx;
using Engine.Utils;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Represents an attractor motor.
	/// </summary>
	public sealed class AttractorMotor : Motor
	{
		Body body1;
		Body body2;

		/// <summary>
		/// Both start at 1, matching the DefaultValue attributes and the value OnSave treats as
		/// default and omits.
		/// </summary>
		float strength = 1;
		float exponent = 1;

		//create

		internal AttractorMotor( Body body1, Body body2 )
			: base( Motor.Type.Attractor )
		{
			this.body1 = body1;
			this.body2 = body2;

			// Each body keeps this motor in its own list, so Dispose must remove it from both.
			body1._AddMotorInternal( this );
			body2._AddMotorInternal( this );
		}

		public override void Dispose()
		{
			// Clearing each field after removal means a repeated Dispose skips the body removal.
			if( body1 != null )
			{
				body1._RemoveMotorInternal( this );
				body1 = null;
			}
			if( body2 != null )
			{
				body2._RemoveMotorInternal( this );
				body2 = null;
			}

			base.Dispose();
		}

		/// <summary>
		/// Gets the first body.
		/// </summary>
		[Category( "General" )]
		public Body Body1
		{
			get { return body1; }
		}

		/// <summary>
		/// Gets the second body.
		/// </summary>
		[Category( "General" )]
		public Body Body2
		{
			get { return body2; }
		}

		/// <summary>
		/// Gets or sets the strength of the motor.
		/// </summary>
		[Category( "General" )]
		[DefaultValue( 1.0f )]
		public float Strength
		{
			get { return strength; }
			set { strength = value; }
		}

		/// <summary>
		/// Gets or sets the exponent of the motor.
		/// </summary>
		[Category( "General" )]
		[DefaultValue( 1.0f )]
		public float Exponent
		{
			get { return exponent; }
			set { exponent = value; }
		}

		public override string ToString()
		{
			string s = "Attractor";
			if( !string.IsNullOrEmpty( Name ) )
				s += ": " + Name;
			return s;
		}

		protected internal override void OnCopyDataFrom( Motor source )
		{
			base.OnCopyDataFrom( source );

			// The cast assumes the source has this same motor type.
			AttractorMotor s = (AttractorMotor)source;
			Strength = s.strength;
			Exponent = s.exponent;
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			// A missing attribute keeps the current value, so blocks saved by OnSave, which omits
			// defaults, load back correctly.
			if( block.IsAttributeExist( "strength" ) )
				Strength = float.Parse( block.GetAttribute( "strength" ) );
			if( block.IsAttributeExist( "exponent" ) )
				Exponent = float.Parse( block.GetAttribute( "exponent" ) );

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			if( Strength != 1 )
				block.SetAttribute( "strength", Strength.ToString() );
			if( Exponent != 1 )
				block.SetAttribute( "exponent", Exponent.ToString() );
		}

		protected internal override void OnLoadWorldSerialization( TextBlock block )
		{
			base.OnLoadWorldSerialization( block );

			if( block.IsAttributeExist( "strength" ) )
				Strength = float.Parse( block.GetAttribute( "strength" ) );
			if( block.IsAttributeExist( "exponent" ) )
				Exponent = float.Parse( block.GetAttribute( "exponent" ) );
		}

		protected internal override void OnSaveWorldSerialization( Motor motorDeclaration, TextBlock block )
		{
			base.OnSaveWorldSerialization( motorDeclaration, block );

			AttractorMotor declaration = (AttractorMotor)motorDeclaration;

			// Only values changed from the model declaration are written, so the world file stores
			// per-instance overrides.
			if( Strength != declaration.Strength )
				block.SetAttribute( "strength", Strength.ToString() );
			if( Exponent != declaration.Exponent )
				block.SetAttribute( "exponent", Exponent.ToString() );
		}

		protected internal override void OnUpdate()
		{
			base.OnUpdate();

			float total = Body1.Mass + Body2.Mass;
			// Masses 1 and 3 with Strength 1 give str = 4.
			float str = total * Strength;

			Vec3 vec = Body1.Position - Body2.Position;
			float sqrLength = vec.LengthSqr();
			// Coincident bodies would divide by zero; both paths use 0.001 as the squared length
			// instead.
			if( sqrLength == 0 )
				sqrLength = 0.001f;
			Vec3 force = vec;
			// The magnitude is str times distance to the power (1 - Exponent), because vec already
			// has length equal to the distance. For str 4 and a distance of 2, Exponent 1 gives a
			// constant 4 and Exponent 2 gives 2. The 2 case divides by the squared length directly
			// and skips Pow and Sqrt.
			if( Exponent == 2 )
				force *= ( str / sqrLength );
			else
				force *= ( str / MathFunctions.Pow( MathFunctions.Sqrt( sqrLength ), Exponent ) );

			// vec points from Body2 to Body1, so negating it for Body1 and using it as-is for
			// Body2 pulls them together when str is positive.
			Body1.AddForce( ForceType.Global, 0, -force, Vec3.Zero );
			Body2.AddForce( ForceType.Global, 0, force, Vec3.Zero );
		}
	}
}
