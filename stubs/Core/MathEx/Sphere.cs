// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	public struct Sphere
	{
		public Vec3 Origin;
		public float Radius;

		public Sphere( Vec3 origin, float radius )
		{
			Origin = origin;
			Radius = radius;
		}
	}
}
