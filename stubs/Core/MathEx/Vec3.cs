// Stand-in for the engine's maths types: only the members the game's files call.
using System;

namespace Engine.MathEx
{
	public struct Vec3
	{
		public float X;
		public float Y;
		public float Z;

		public static readonly Vec3 Zero = new Vec3( 0, 0, 0 );
		public static readonly Vec3 XAxis = new Vec3( 1, 0, 0 );
		public static readonly Vec3 ZAxis = new Vec3( 0, 0, 1 );

		public Vec3( float x, float y, float z )
		{
			X = x;
			Y = y;
			Z = z;
		}

		public float this[ int index ]
		{
			get
			{
				switch( index )
				{
				case 0: return X;
				case 1: return Y;
				case 2: return Z;
				default: throw new ArgumentOutOfRangeException( "index" );
				}
			}
			set
			{
				switch( index )
				{
				case 0: X = value; break;
				case 1: Y = value; break;
				case 2: Z = value; break;
				default: throw new ArgumentOutOfRangeException( "index" );
				}
			}
		}

		public float Length()
		{
			return (float)Math.Sqrt( X * X + Y * Y + Z * Z );
		}

		public float LengthFast()
		{
			return Length();
		}

		public float LengthSqr()
		{
			return X * X + Y * Y + Z * Z;
		}

		/// <summary>Makes the vector unit length and returns its former length.</summary>
		public float Normalize()
		{
			float length = Length();
			if( length != 0 )
			{
				X /= length;
				Y /= length;
				Z /= length;
			}
			return length;
		}

		public Vec3 GetNormalize()
		{
			Vec3 result = this;
			result.Normalize();
			return result;
		}

		public Vec2 ToVec2()
		{
			return new Vec2( X, Y );
		}

		public static Vec3 Cross( Vec3 a, Vec3 b )
		{
			return new Vec3( a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X );
		}

		public static void Cross( ref Vec3 a, ref Vec3 b, out Vec3 result )
		{
			result = new Vec3( a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X );
		}

		public static Vec3 Lerp( Vec3 a, Vec3 b, float amount )
		{
			return new Vec3( a.X + ( b.X - a.X ) * amount, a.Y + ( b.Y - a.Y ) * amount,
				a.Z + ( b.Z - a.Z ) * amount );
		}

		public static void Lerp( ref Vec3 a, ref Vec3 b, float amount, out Vec3 result )
		{
			result = new Vec3( a.X + ( b.X - a.X ) * amount, a.Y + ( b.Y - a.Y ) * amount,
				a.Z + ( b.Z - a.Z ) * amount );
		}

		public static void Add( ref Vec3 a, ref Vec3 b, out Vec3 result )
		{
			result = new Vec3( a.X + b.X, a.Y + b.Y, a.Z + b.Z );
		}

		public static Vec3 Multiply( float s, Vec3 v )
		{
			return new Vec3( v.X * s, v.Y * s, v.Z * s );
		}

		/// <summary>Reads three numbers separated by spaces, e.g. "1 2 3".</summary>
		public static Vec3 Parse( string text )
		{
			float[] v = MathText.ParseFloats( text, 3, "Vec3" );
			return new Vec3( v[ 0 ], v[ 1 ], v[ 2 ] );
		}

		public static Vec3 operator +( Vec3 a, Vec3 b )
		{
			return new Vec3( a.X + b.X, a.Y + b.Y, a.Z + b.Z );
		}

		public static Vec3 operator -( Vec3 a, Vec3 b )
		{
			return new Vec3( a.X - b.X, a.Y - b.Y, a.Z - b.Z );
		}

		public static Vec3 operator -( Vec3 v )
		{
			return new Vec3( -v.X, -v.Y, -v.Z );
		}

		public static Vec3 operator *( Vec3 a, Vec3 b )
		{
			return new Vec3( a.X * b.X, a.Y * b.Y, a.Z * b.Z );
		}

		public static Vec3 operator *( Vec3 v, float s )
		{
			return new Vec3( v.X * s, v.Y * s, v.Z * s );
		}

		/// <summary>Rotates the vector by the quaternion, the same as q * v.</summary>
		public static Vec3 operator *( Vec3 v, Quat q )
		{
			return q * v;
		}

		public static Vec3 operator /( Vec3 v, float s )
		{
			return new Vec3( v.X / s, v.Y / s, v.Z / s );
		}

		public static bool operator ==( Vec3 a, Vec3 b )
		{
			return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
		}

		public static bool operator !=( Vec3 a, Vec3 b )
		{
			return !( a == b );
		}

		public override bool Equals( object obj )
		{
			return obj is Vec3 && this == (Vec3)obj;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ ( Y.GetHashCode() * 397 ) ^ ( Z.GetHashCode() * 7919 );
		}

		public override string ToString()
		{
			return MathText.Format( X, Y, Z );
		}
	}
}
