// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	/// <summary>The points within Radius of the segment from Point1 to Point2.</summary>
	public struct Capsule
	{
		public Vec3 Point1;
		public Vec3 Point2;
		public float Radius;

		public Capsule( Vec3 point1, Vec3 point2, float radius )
		{
			Point1 = point1;
			Point2 = point2;
			Radius = radius;
		}
	}
}
