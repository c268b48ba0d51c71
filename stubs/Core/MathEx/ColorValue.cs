// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	/// <summary>A colour with components usually from 0 to 1.</summary>
	public struct ColorValue
	{
		// Public fields: callers fill an unassigned local field by field.
		public float Red;
		public float Green;
		public float Blue;
		public float Alpha;

		public ColorValue( float red, float green, float blue )
		{
			Red = red;
			Green = green;
			Blue = blue;
			Alpha = 1;
		}

		public ColorValue( float red, float green, float blue, float alpha )
		{
			Red = red;
			Green = green;
			Blue = blue;
			Alpha = alpha;
		}

		public Vec4 ToVec4()
		{
			return new Vec4( Red, Green, Blue, Alpha );
		}

		public void Clamp( ColorValue min, ColorValue max )
		{
			Red = Clamp( Red, min.Red, max.Red );
			Green = Clamp( Green, min.Green, max.Green );
			Blue = Clamp( Blue, min.Blue, max.Blue );
			Alpha = Clamp( Alpha, min.Alpha, max.Alpha );
		}

		static float Clamp( float value, float min, float max )
		{
			return value < min ? min : ( value > max ? max : value );
		}

		/// <summary>Component-wise product, e.g. a colour tinted by a multiplier.</summary>
		public static ColorValue operator *( ColorValue a, ColorValue b )
		{
			return new ColorValue( a.Red * b.Red, a.Green * b.Green, a.Blue * b.Blue, a.Alpha * b.Alpha );
		}

		public static bool operator ==( ColorValue a, ColorValue b )
		{
			return a.Red == b.Red && a.Green == b.Green && a.Blue == b.Blue && a.Alpha == b.Alpha;
		}

		public static bool operator !=( ColorValue a, ColorValue b )
		{
			return !( a == b );
		}

		public override bool Equals( object obj )
		{
			return obj is ColorValue && this == (ColorValue)obj;
		}

		public override int GetHashCode()
		{
			return Red.GetHashCode() ^ ( Green.GetHashCode() * 397 ) ^ ( Blue.GetHashCode() * 7919 ) ^
				( Alpha.GetHashCode() * 104729 );
		}
	}
}
