/*
 * Holds an immutable record of one contact between two shapes: the two shapes, the contact
 * position, the contact normal and the penetration depth. Only code in the same assembly can
 * construct it or set the shape fields.
 */
#region Using Directives

using Engine.MathEx;

#endregion

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Collision event information.
	/// </summary>
	[LogicSystemBrowsable( true )]
	public struct CollisionEvent
	{
		/// <summary>
		/// Assembly-internal rather than read-only, so the shape references can be swapped in
		/// place.
		/// </summary>
		internal Shape thisShape;
		internal Shape otherShape;
		Vec3 position;
		Vec3 normal;
		float depth;

		internal CollisionEvent( Shape thisShape, Shape otherShape, ref Vec3 position,
			ref Vec3 normal, float depth )
		{
			this.thisShape = thisShape;
			this.otherShape = otherShape;
			this.position = position;
			this.normal = normal;
			this.depth = depth;
		}

		public Shape ThisShape
		{
			get { return thisShape; }
		}

		public Shape OtherShape
		{
			get { return otherShape; }
		}

		public Vec3 Position
		{
			get { return position; }
		}

		public Vec3 Normal
		{
			get { return normal; }
		}

		public float Depth
		{
			get { return depth; }
		}
	}
}
