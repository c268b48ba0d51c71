// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	public struct Vec4
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Vec4( float x, float y, float z, float w )
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		public static Vec4 Lerp( Vec4 a, Vec4 b, float amount )
		{
			return new Vec4( a.X + ( b.X - a.X ) * amount, a.Y + ( b.Y - a.Y ) * amount,
				a.Z + ( b.Z - a.Z ) * amount, a.W + ( b.W - a.W ) * amount );
		}
	}
}
