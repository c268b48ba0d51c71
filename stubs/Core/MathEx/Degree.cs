// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	/// <summary>
	/// An angle in degrees. Converts to and from float without changing the value, and to Radian
	/// with the unit change (180 degrees become PI radians).
	/// </summary>
	public struct Degree
	{
		float value;

		public Degree( float value )
		{
			this.value = value;
		}

		public Radian InRadians()
		{
			return new Radian( value * ( MathFunctions.PI / 180.0f ) );
		}

		/// <summary>Reads one number in invariant culture, e.g. "22.5".</summary>
		public static Degree Parse( string text )
		{
			return new Degree( MathText.ParseFloats( text, 1, "Degree" )[ 0 ] );
		}

		public static implicit operator float( Degree angle )
		{
			return angle.value;
		}

		public static implicit operator Degree( float value )
		{
			return new Degree( value );
		}

		public static implicit operator Radian( Degree angle )
		{
			return angle.InRadians();
		}

		public override string ToString()
		{
			return value.ToString( System.Globalization.CultureInfo.InvariantCulture );
		}
	}
}
