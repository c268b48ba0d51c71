// Stand-in for the engine's maths types: only the members the game's files call.
using System;

namespace Engine.MathEx
{
	public struct Vec2
	{
		public float X;
		public float Y;

		public Vec2( float x, float y )
		{
			X = x;
			Y = y;
		}

		public Vec2( Vec2 source )
		{
			X = source.X;
			Y = source.Y;
		}

		public float Length()
		{
			return (float)Math.Sqrt( X * X + Y * Y );
		}

		public float LengthFast()
		{
			return Length();
		}

		public float LengthSqr()
		{
			return X * X + Y * Y;
		}

		/// <summary>Makes the vector unit length and returns its former length.</summary>
		public float Normalize()
		{
			float length = Length();
			if( length != 0 )
			{
				X /= length;
				Y /= length;
			}
			return length;
		}

		public Vec2 GetNormalize()
		{
			Vec2 result = this;
			result.Normalize();
			return result;
		}

		public static float Dot( Vec2 a, Vec2 b )
		{
			return a.X * b.X + a.Y * b.Y;
		}

		/// <summary>
		/// The 2D cross product a.X * b.Y - a.Y * b.X (the sine of the angle from a to b for unit
		/// vectors), stored in X; Y is 0.
		/// </summary>
		public static Vec2 Cross( Vec2 a, Vec2 b )
		{
			return new Vec2( a.X * b.Y - a.Y * b.X, 0 );
		}

		public static Vec2 Lerp( Vec2 a, Vec2 b, float amount )
		{
			return new Vec2( a.X + ( b.X - a.X ) * amount, a.Y + ( b.Y - a.Y ) * amount );
		}

		public static Vec2 operator +( Vec2 a, Vec2 b )
		{
			return new Vec2( a.X + b.X, a.Y + b.Y );
		}

		public static Vec2 operator -( Vec2 a, Vec2 b )
		{
			return new Vec2( a.X - b.X, a.Y - b.Y );
		}

		public static Vec2 operator -( Vec2 v )
		{
			return new Vec2( -v.X, -v.Y );
		}

		public static Vec2 operator *( Vec2 a, Vec2 b )
		{
			return new Vec2( a.X * b.X, a.Y * b.Y );
		}

		public static Vec2 operator *( Vec2 v, float s )
		{
			return new Vec2( v.X * s, v.Y * s );
		}

		public static Vec2 operator *( float s, Vec2 v )
		{
			return new Vec2( v.X * s, v.Y * s );
		}

		public static Vec2 operator /( Vec2 a, Vec2 b )
		{
			return new Vec2( a.X / b.X, a.Y / b.Y );
		}

		public static Vec2 operator /( Vec2 v, float s )
		{
			return new Vec2( v.X / s, v.Y / s );
		}

		public static bool operator ==( Vec2 a, Vec2 b )
		{
			return a.X == b.X && a.Y == b.Y;
		}

		public static bool operator !=( Vec2 a, Vec2 b )
		{
			return !( a == b );
		}

		public override bool Equals( object obj )
		{
			return obj is Vec2 && this == (Vec2)obj;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ ( Y.GetHashCode() * 397 );
		}

		public override string ToString()
		{
			return MathText.Format( X, Y );
		}
	}
}
