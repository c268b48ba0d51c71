using System;
using Engine.MapSystem;
using Engine.MathEx;

namespace GameEntities
{
	/// <summary>The kind of a WaterPlane: the splashes it makes.</summary>
	public static class WaterPlaneType
	{
		public enum SplashTypes
		{
			Small,
			Big,
		}
	}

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

		/// <summary>Makes a splash of the kind at the point of the water (particles and sound). Nothing is drawn or played.</summary>
		public void CreateSplash( WaterPlaneType.SplashTypes type, Vec3 position )
		{
		}
	}
}
