// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	public struct Vec2i
	{
		public int X;
		public int Y;

		public static readonly Vec2i Zero = new Vec2i( 0, 0 );

		public Vec2i( int x, int y )
		{
			X = x;
			Y = y;
		}

		public void Clamp( Vec2i min, Vec2i max )
		{
			if( X < min.X )
				X = min.X;
			if( X > max.X )
				X = max.X;
			if( Y < min.Y )
				Y = min.Y;
			if( Y > max.Y )
				Y = max.Y;
		}

		public Vec2 ToVec2()
		{
			return new Vec2( X, Y );
		}

		/// <summary>Reads two integers separated by spaces, e.g. "1024 768".</summary>
		public static Vec2i Parse( string text )
		{
			int[] v = MathText.ParseInts( text, 2, "Vec2i" );
			return new Vec2i( v[ 0 ], v[ 1 ] );
		}

		public static bool operator ==( Vec2i a, Vec2i b )
		{
			return a.X == b.X && a.Y == b.Y;
		}

		public static bool operator !=( Vec2i a, Vec2i b )
		{
			return !( a == b );
		}

		public override bool Equals( object obj )
		{
			return obj is Vec2i && this == (Vec2i)obj;
		}

		public override int GetHashCode()
		{
			return X ^ ( Y * 397 );
		}

		public override string ToString()
		{
			return X.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " " +
				Y.ToString( System.Globalization.CultureInfo.InvariantCulture );
		}
	}
}
