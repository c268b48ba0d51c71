// Stand-in for the engine's version information, debug settings and the colour range type.
using Engine.MathEx;

namespace Engine
{
	public static class EngineVersionInformation
	{
		public static string Version
		{
			get { return typeof( EngineVersionInformation ).Assembly.GetName().Version.ToString(); }
		}

		public static string Copyright
		{
			get { return ""; }
		}

		public static string WWW
		{
			get { return ""; }
		}
	}

	public static class EngineDebugSettings
	{
		static bool drawGui = true;

		/// <summary>Whether the game's screen controls are drawn (on unless a debug tool turns it off).</summary>
		public static bool DrawGui
		{
			get { return drawGui; }
			set { drawGui = value; }
		}
	}

	public struct ColorValueRange
	{
		public ColorValue Minimum;
		public ColorValue Maximum;

		public ColorValueRange( ColorValue minimum, ColorValue maximum )
		{
			Minimum = minimum;
			Maximum = maximum;
		}
	}
}
