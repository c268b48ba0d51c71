using System;
using Engine.MapSystem;

namespace GameEntities
{
	/// <summary>A water surface of a level. Its visibility is switched with SetVisibility (the glow pass hides it while drawing the glowing objects).</summary>
	public class WaterPlane : MapGeneralObject
	{
		public WaterPlane()
		{
		}

		public void SetVisibility( bool visible )
		{
			Visible = visible;
		}
	}
}
