// Stand-in for the engine's pixel formats: the one format that images are loaded in here.
using System;
using System.Runtime.InteropServices;
using Engine.MathEx;

namespace Engine.Renderer
{
	public enum PixelFormat
	{
		/// <summary>32 bits a pixel, stored in memory as blue, green, red, alpha bytes.</summary>
		A8R8G8B8,
	}

	public static class PixelFormatUtils
	{
		public static bool IsCompressed( PixelFormat format )
		{
			return false;
		}

		public static int GetNumElemBytes( PixelFormat format )
		{
			return 4;
		}

		public static void UnpackColor( PixelFormat format, IntPtr pointer, out ColorValue color )
		{
			color = new ColorValue( Marshal.ReadByte( pointer, 2 ) / 255.0f, Marshal.ReadByte( pointer, 1 ) / 255.0f,
				Marshal.ReadByte( pointer, 0 ) / 255.0f, Marshal.ReadByte( pointer, 3 ) / 255.0f );
		}
	}
}
