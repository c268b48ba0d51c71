// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	public struct Range
	{
		public float Minimum;
		public float Maximum;

		public Range( float minimum, float maximum )
		{
			Minimum = minimum;
			Maximum = maximum;
		}
	}
}
