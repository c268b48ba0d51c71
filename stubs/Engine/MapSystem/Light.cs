// Stand-in for the engine's lights placed on the map: nothing is lit, as nothing is drawn; a light
// keeps the colour set on it.
using Engine.MathEx;

namespace Engine.MapSystem
{
	public class Light : MapObject
	{
		ColorValue diffuseColor = new ColorValue( 1, 1, 1 );

		public Light()
		{
		}

		public ColorValue DiffuseColor
		{
			get { return diffuseColor; }
			set { diffuseColor = value; }
		}
	}
}
