// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	/// <summary>A ray from Origin; Direction need not be unit length (its length can be the range).</summary>
	public struct Ray
	{
		public Vec3 Origin;
		public Vec3 Direction;

		public Ray( Vec3 origin, Vec3 direction )
		{
			Origin = origin;
			Direction = direction;
		}

		/// <summary>Origin + Direction * scale.</summary>
		public Vec3 GetPointOnRay( float scale )
		{
			return Origin + Direction * scale;
		}
	}
}
