// Stand-in for the engine's maths types: only the members the game's files call.
using System;

namespace Engine.MathEx
{
	/// <summary>A rotation quaternion; X, Y, Z are the vector part and W the scalar part.</summary>
	public struct Quat
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public static readonly Quat Identity = new Quat( 0, 0, 0, 1 );

		public Quat( float x, float y, float z, float w )
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		public Quat GetInverse()
		{
			float lengthSqr = X * X + Y * Y + Z * Z + W * W;
			if( lengthSqr == 0 )
				return Identity;
			float inv = 1.0f / lengthSqr;
			return new Quat( -X * inv, -Y * inv, -Z * inv, W * inv );
		}

		public void ToMat3( out Mat3 result )
		{
			float xx = X * X, yy = Y * Y, zz = Z * Z;
			float xy = X * Y, xz = X * Z, yz = Y * Z;
			float wx = W * X, wy = W * Y, wz = W * Z;
			result = new Mat3(
				new Vec3( 1 - 2 * ( yy + zz ), 2 * ( xy + wz ), 2 * ( xz - wy ) ),
				new Vec3( 2 * ( xy - wz ), 1 - 2 * ( xx + zz ), 2 * ( yz + wx ) ),
				new Vec3( 2 * ( xz + wy ), 2 * ( yz - wx ), 1 - 2 * ( xx + yy ) ) );
		}

		public Mat3 ToMat3()
		{
			Mat3 result;
			ToMat3( out result );
			return result;
		}

		/// <summary>Euler angles in degrees (roll about X, pitch about Y, yaw about Z).</summary>
		public Angles ToAngles()
		{
			const float toDegrees = 180.0f / MathFunctions.PI;
			float sinPitch = 2 * ( W * Y - Z * X );
			if( sinPitch > 1 )
				sinPitch = 1;
			if( sinPitch < -1 )
				sinPitch = -1;
			float roll = (float)Math.Atan2( 2 * ( W * X + Y * Z ), 1 - 2 * ( X * X + Y * Y ) );
			float pitch = (float)Math.Asin( sinPitch );
			float yaw = (float)Math.Atan2( 2 * ( W * Z + X * Y ), 1 - 2 * ( Y * Y + Z * Z ) );
			return new Angles( roll * toDegrees, pitch * toDegrees, yaw * toDegrees );
		}

		/// <summary>
		/// The rotation that turns the X axis to the given direction with no roll, so the Z axis
		/// stays in the vertical plane of the direction.
		/// </summary>
		public static Quat FromDirectionZAxisUp( Vec3 direction )
		{
			float horizontal = (float)Math.Sqrt( direction.X * direction.X + direction.Y * direction.Y );
			float yaw = (float)Math.Atan2( direction.Y, direction.X );
			float pitch = -(float)Math.Atan2( direction.Z, horizontal );
			float cy = (float)Math.Cos( yaw * .5f ), sy = (float)Math.Sin( yaw * .5f );
			float cp = (float)Math.Cos( pitch * .5f ), sp = (float)Math.Sin( pitch * .5f );
			// Yaw about Z applied after pitch about Y.
			return new Quat( -sy * sp, cy * sp, sy * cp, cy * cp );
		}

		public static void Multiply( ref Quat a, ref Quat b, out Quat result )
		{
			result = new Quat(
				a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
				a.W * b.Y - a.X * b.Z + a.Y * b.W + a.Z * b.X,
				a.W * b.Z + a.X * b.Y - a.Y * b.X + a.Z * b.W,
				a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z );
		}

		/// <summary>Rotates v by q.</summary>
		public static void Multiply( ref Quat q, ref Vec3 v, out Vec3 result )
		{
			// v + 2w (u x v) + 2 u x (u x v), with u the vector part of q.
			float tx = 2 * ( q.Y * v.Z - q.Z * v.Y );
			float ty = 2 * ( q.Z * v.X - q.X * v.Z );
			float tz = 2 * ( q.X * v.Y - q.Y * v.X );
			result = new Vec3(
				v.X + q.W * tx + ( q.Y * tz - q.Z * ty ),
				v.Y + q.W * ty + ( q.Z * tx - q.X * tz ),
				v.Z + q.W * tz + ( q.X * ty - q.Y * tx ) );
		}

		/// <summary>Rotates v by q, the same as Multiply( ref q, ref v, out result ).</summary>
		public static void Multiply( ref Vec3 v, ref Quat q, out Vec3 result )
		{
			Multiply( ref q, ref v, out result );
		}

		public static Quat Slerp( Quat from, Quat to, float amount )
		{
			Quat result;
			Slerp( ref from, ref to, amount, out result );
			return result;
		}

		/// <summary>Spherical interpolation along the shorter arc.</summary>
		public static void Slerp( ref Quat from, ref Quat to, float amount, out Quat result )
		{
			float cos = from.X * to.X + from.Y * to.Y + from.Z * to.Z + from.W * to.W;
			float sign = 1;
			if( cos < 0 )
			{
				cos = -cos;
				sign = -1;
			}
			float k0, k1;
			if( cos > 0.9999f )
			{
				k0 = 1 - amount;
				k1 = amount;
			}
			else
			{
				float angle = (float)Math.Acos( cos );
				float sin = (float)Math.Sin( angle );
				k0 = (float)Math.Sin( ( 1 - amount ) * angle ) / sin;
				k1 = (float)Math.Sin( amount * angle ) / sin;
			}
			k1 *= sign;
			result = new Quat( from.X * k0 + to.X * k1, from.Y * k0 + to.Y * k1,
				from.Z * k0 + to.Z * k1, from.W * k0 + to.W * k1 );
			float length = (float)Math.Sqrt( result.X * result.X + result.Y * result.Y +
				result.Z * result.Z + result.W * result.W );
			if( length != 0 )
			{
				result.X /= length;
				result.Y /= length;
				result.Z /= length;
				result.W /= length;
			}
		}

		/// <summary>Reads four numbers separated by spaces: X Y Z W.</summary>
		public static Quat Parse( string text )
		{
			float[] v = MathText.ParseFloats( text, 4, "Quat" );
			return new Quat( v[ 0 ], v[ 1 ], v[ 2 ], v[ 3 ] );
		}

		public static Quat operator *( Quat a, Quat b )
		{
			Quat result;
			Multiply( ref a, ref b, out result );
			return result;
		}

		public static Vec3 operator *( Quat q, Vec3 v )
		{
			Vec3 result;
			Multiply( ref q, ref v, out result );
			return result;
		}

		public static bool operator ==( Quat a, Quat b )
		{
			return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W;
		}

		public static bool operator !=( Quat a, Quat b )
		{
			return !( a == b );
		}

		public override bool Equals( object obj )
		{
			return obj is Quat && this == (Quat)obj;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ ( Y.GetHashCode() * 397 ) ^ ( Z.GetHashCode() * 7919 ) ^
				( W.GetHashCode() * 104729 );
		}

		public override string ToString()
		{
			return MathText.Format( X, Y, Z, W );
		}
	}
}
