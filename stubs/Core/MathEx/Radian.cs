// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	/// <summary>An angle in radians. Converts to and from float without changing the value.</summary>
	public struct Radian
	{
		float value;

		public Radian( float value )
		{
			this.value = value;
		}

		public Radian InRadians()
		{
			return this;
		}

		public Degree InDegrees()
		{
			return new Degree( value * ( 180.0f / MathFunctions.PI ) );
		}

		public static implicit operator float( Radian angle )
		{
			return angle.value;
		}

		public static implicit operator Radian( float value )
		{
			return new Radian( value );
		}

		public static Radian operator -( Radian a, Radian b )
		{
			return new Radian( a.value - b.value );
		}

		public static Radian operator *( Radian a, float b )
		{
			return new Radian( a.value * b );
		}

		public static Radian operator /( Radian a, float b )
		{
			return new Radian( a.value / b );
		}

		public static bool operator <( Radian a, Radian b )
		{
			return a.value < b.value;
		}

		public static bool operator >( Radian a, Radian b )
		{
			return a.value > b.value;
		}

		public static bool operator ==( Radian a, Radian b )
		{
			return a.value == b.value;
		}

		public static bool operator !=( Radian a, Radian b )
		{
			return a.value != b.value;
		}

		public override bool Equals( object obj )
		{
			return obj is Radian && this == (Radian)obj;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override string ToString()
		{
			return value.ToString( System.Globalization.CultureInfo.InvariantCulture );
		}
	}
}
