// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	/// <summary>An axis-aligned box given by its minimum and maximum corners.</summary>
	public struct Bounds
	{
		public Vec3 Minimum;
		public Vec3 Maximum;

		public static readonly Bounds Zero = new Bounds( Vec3.Zero, Vec3.Zero );

		/// <summary>Inverted bounds that any added point or bounds replaces.</summary>
		public static readonly Bounds Cleared = new Bounds(
			new Vec3( float.MaxValue, float.MaxValue, float.MaxValue ),
			new Vec3( float.MinValue, float.MinValue, float.MinValue ) );

		public Bounds( Vec3 point )
		{
			Minimum = point;
			Maximum = point;
		}

		public Bounds( Vec3 minimum, Vec3 maximum )
		{
			Minimum = minimum;
			Maximum = maximum;
		}

		public void Add( Vec3 point )
		{
			if( point.X < Minimum.X )
				Minimum.X = point.X;
			if( point.Y < Minimum.Y )
				Minimum.Y = point.Y;
			if( point.Z < Minimum.Z )
				Minimum.Z = point.Z;
			if( point.X > Maximum.X )
				Maximum.X = point.X;
			if( point.Y > Maximum.Y )
				Maximum.Y = point.Y;
			if( point.Z > Maximum.Z )
				Maximum.Z = point.Z;
		}

		public void Add( ref Bounds bounds )
		{
			Add( bounds.Minimum );
			Add( bounds.Maximum );
		}

		public Vec3 GetCenter()
		{
			return ( Minimum + Maximum ) * .5f;
		}

		public Vec3 GetSize()
		{
			return Maximum - Minimum;
		}

		public bool IsIntersectsBounds( Bounds other )
		{
			return Minimum.X <= other.Maximum.X && Maximum.X >= other.Minimum.X &&
				Minimum.Y <= other.Maximum.Y && Maximum.Y >= other.Minimum.Y &&
				Minimum.Z <= other.Maximum.Z && Maximum.Z >= other.Minimum.Z;
		}

		/// <summary>
		/// Where the ray (from its origin along its direction, whose length is the range) enters
		/// the bounds, as a fraction of the direction; false when it misses them.
		/// </summary>
		public bool RayIntersection( Ray ray, out float scale )
		{
			float enter = 0;
			float leave = 1;
			scale = 0;
			for( int n = 0; n < 3; n++ )
			{
				float origin = ray.Origin[ n ];
				float direction = ray.Direction[ n ];
				if( System.Math.Abs( direction ) < 1e-9f )
				{
					if( origin < Minimum[ n ] || origin > Maximum[ n ] )
						return false;
					continue;
				}
				float t1 = ( Minimum[ n ] - origin ) / direction;
				float t2 = ( Maximum[ n ] - origin ) / direction;
				enter = System.Math.Max( enter, System.Math.Min( t1, t2 ) );
				leave = System.Math.Min( leave, System.Math.Max( t1, t2 ) );
				if( enter > leave )
					return false;
			}
			scale = enter;
			return true;
		}

		/// <summary>Writes the 8 corners into points, making the array if it is null or too short.</summary>
		public void ToPoints( ref Vec3[] points )
		{
			if( points == null || points.Length < 8 )
				points = new Vec3[ 8 ];
			for( int n = 0; n < 8; n++ )
			{
				points[ n ] = new Vec3(
					( n & 1 ) == 0 ? Minimum.X : Maximum.X,
					( n & 2 ) == 0 ? Minimum.Y : Maximum.Y,
					( n & 4 ) == 0 ? Minimum.Z : Maximum.Z );
			}
		}
	}
}
