// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	/// <summary>
	/// A 3x3 matrix stored as its three columns: Item0, Item1 and Item2 are the images of the
	/// X, Y and Z axes, so for a rotation matrix Item0 is the forward direction.
	/// </summary>
	public struct Mat3
	{
		public Vec3 Item0;
		public Vec3 Item1;
		public Vec3 Item2;

		public Mat3( Vec3 column0, Vec3 column1, Vec3 column2 )
		{
			Item0 = column0;
			Item1 = column1;
			Item2 = column2;
		}

		public static Vec3 operator *( Mat3 m, Vec3 v )
		{
			return new Vec3(
				m.Item0.X * v.X + m.Item1.X * v.Y + m.Item2.X * v.Z,
				m.Item0.Y * v.X + m.Item1.Y * v.Y + m.Item2.Y * v.Z,
				m.Item0.Z * v.X + m.Item1.Z * v.Y + m.Item2.Z * v.Z );
		}
	}
}
