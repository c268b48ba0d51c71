using Engine.MathEx;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// The shape that a ray hits and where it hits it; a result with no shape is a miss.
	/// </summary>
	public struct RayCastResult
	{
		Shape shape;
		Vec3 position;
		Vec3 normal;
		float distance;

		public RayCastResult( Shape shape, Vec3 position, Vec3 normal, float distance )
		{
			this.shape = shape;
			this.position = position;
			this.normal = normal;
			this.distance = distance;
		}

		public Shape Shape
		{
			get { return shape; }
		}

		public Vec3 Position
		{
			get { return position; }
		}

		public Vec3 Normal
		{
			get { return normal; }
		}

		public float Distance
		{
			get { return distance; }
		}
	}
}
