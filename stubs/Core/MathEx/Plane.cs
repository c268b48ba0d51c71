// Stand-in for the engine's maths types: only the members the game's files call.
using System;

namespace Engine.MathEx
{
	/// <summary>The points p with A * p.X + B * p.Y + C * p.Z + D = 0; (A, B, C) is the normal.</summary>
	public struct Plane
	{
		public float A;
		public float B;
		public float C;
		public float D;

		public Plane( float a, float b, float c, float d )
		{
			A = a;
			B = b;
			C = c;
			D = d;
		}

		/// <summary>The plane through three points; its normal follows the winding p1, p2, p3.</summary>
		public static Plane FromPoints( Vec3 point1, Vec3 point2, Vec3 point3 )
		{
			Vec3 normal = Vec3.Cross( point2 - point1, point3 - point1 ).GetNormalize();
			return new Plane( normal.X, normal.Y, normal.Z,
				-( normal.X * point1.X + normal.Y * point1.Y + normal.Z * point1.Z ) );
		}

		/// <summary>The signed distance (for a unit normal) from the plane to the point.</summary>
		public float GetDistance( Vec3 point )
		{
			return A * point.X + B * point.Y + C * point.Z + D;
		}

		/// <summary>
		/// Where the ray meets the plane, as a scale for Ray.GetPointOnRay. False when the ray is
		/// parallel to the plane or meets it only behind its origin.
		/// </summary>
		public bool RayIntersection( Ray ray, out float scale )
		{
			float denominator = A * ray.Direction.X + B * ray.Direction.Y + C * ray.Direction.Z;
			if( Math.Abs( denominator ) < 1e-10f )
			{
				scale = 0;
				return false;
			}
			scale = -GetDistance( ray.Origin ) / denominator;
			return scale >= 0;
		}
	}
}
