// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	/// <summary>
	/// An affine 4x4 transform stored as its four columns: Item0..Item2 hold the rotation and
	/// scale, Item3 the translation (W = 1).
	/// </summary>
	public struct Mat4
	{
		public Vec4 Item0;
		public Vec4 Item1;
		public Vec4 Item2;
		public Vec4 Item3;

		Mat4( Vec4 column0, Vec4 column1, Vec4 column2, Vec4 column3 )
		{
			Item0 = column0;
			Item1 = column1;
			Item2 = column2;
			Item3 = column3;
		}

		/// <summary>The transform that applies rotation first, then translation.</summary>
		public Mat4( Mat3 rotation, Vec3 translation )
		{
			Item0 = new Vec4( rotation.Item0.X, rotation.Item0.Y, rotation.Item0.Z, 0 );
			Item1 = new Vec4( rotation.Item1.X, rotation.Item1.Y, rotation.Item1.Z, 0 );
			Item2 = new Vec4( rotation.Item2.X, rotation.Item2.Y, rotation.Item2.Z, 0 );
			Item3 = new Vec4( translation.X, translation.Y, translation.Z, 1 );
		}

		public static Mat4 FromTranslate( Vec3 translation )
		{
			return new Mat4( new Vec4( 1, 0, 0, 0 ), new Vec4( 0, 1, 0, 0 ), new Vec4( 0, 0, 1, 0 ),
				new Vec4( translation.X, translation.Y, translation.Z, 1 ) );
		}

		static Vec4 Transform( ref Mat4 m, Vec4 v )
		{
			return new Vec4(
				m.Item0.X * v.X + m.Item1.X * v.Y + m.Item2.X * v.Z + m.Item3.X * v.W,
				m.Item0.Y * v.X + m.Item1.Y * v.Y + m.Item2.Y * v.Z + m.Item3.Y * v.W,
				m.Item0.Z * v.X + m.Item1.Z * v.Y + m.Item2.Z * v.Z + m.Item3.Z * v.W,
				m.Item0.W * v.X + m.Item1.W * v.Y + m.Item2.W * v.Z + m.Item3.W * v.W );
		}

		/// <summary>b is applied first, then a.</summary>
		public static Mat4 operator *( Mat4 a, Mat4 b )
		{
			return new Mat4( Transform( ref a, b.Item0 ), Transform( ref a, b.Item1 ),
				Transform( ref a, b.Item2 ), Transform( ref a, b.Item3 ) );
		}

		/// <summary>Transforms a point (W = 1).</summary>
		public static Vec3 operator *( Mat4 m, Vec3 v )
		{
			Vec4 r = Transform( ref m, new Vec4( v.X, v.Y, v.Z, 1 ) );
			return new Vec3( r.X, r.Y, r.Z );
		}
	}
}
