// Stand-in for the engine's lights placed on the map: nothing is lit, as nothing is drawn.
namespace Engine.MapSystem
{
	public class Light : MapObject
	{
		public Light()
		{
		}
	}
}
