/*
 * Caches one-bit masks built from image alpha, keyed by virtual file name, for hit tests at
 * relative positions. GetMask loads and caches a mask on first request and returns null when
 * loading fails. When the application type is Simulation, the cached entry is dropped on every
 * call, so the file is reloaded. Mask.Init unpacks each pixel and keeps whether its alpha exceeds
 * 0.01. GetValue maps a 0..1 position to a pixel and reads that bit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Engine;
using Engine.Utils;
using Engine.Renderer;
using Engine.MathEx;

namespace Engine.UISystem
{
	static class TextureMaskManager
	{
		static Dictionary<string, Mask> masks = new Dictionary<string, Mask>();

		////////////////////////////////////////////

		public static Mask GetMask( string virtualFileName )
		{
			if( EngineApp.Instance != null && EngineApp.Instance.ApplicationType == EngineApp.ApplicationTypes.Simulation )
			{
				masks.Remove( virtualFileName );
			}

			Mask mask;
			if( !masks.TryGetValue( virtualFileName, out mask ) )
			{
				mask = new Mask();
				if( !mask.Init( virtualFileName ) )
				{
					// Failed loads are not cached, so every later call for that name tries the
					// file again.
					return null;
				}
				masks.Add( virtualFileName, mask );
			}

			return mask;
		}

		////////////////////////////////////////////

		public class Mask
		{
			Vec2i size;
			BitArray data;

			//////////////

			internal unsafe bool Init( string virtualFileName )
			{
				byte[] data;
				PixelFormat format;
				int mipmaps, cubemapFaces;
				string error;
				if( !ImageManager.LoadFromFile( virtualFileName, out data, out size, out mipmaps, out format, out cubemapFaces, out mipmaps, out error ) )
				{
					Log.Warning( "TextureMaskManager: Loading image failed ({0}).", error );
					return false;
				}

				if( PixelFormatUtils.IsCompressed( format ) )
				{
					Log.Warning( "TextureMaskManager: Textures with compressed format are not supported for masks (File name: \"{0}\").", virtualFileName );
					return false;
				}

				this.size = size;
				// Bits are stored row by row: pixel (x, y) is bit y * width + x.
				this.data = new BitArray( size.X * size.Y );

				//extract alpha channel
				int elementSize = PixelFormatUtils.GetNumElemBytes( format );
				// Steps through the image buffer elementSize bytes per pixel and reads only the
				// first width * height pixels.
				fixed( byte* pointer = data )
				{
					byte* pointer2 = pointer;
					for( int y = 0; y < size.Y; y++ )
					{
						for( int x = 0; x < size.X; x++ )
						{
							ColorValue color;
							PixelFormatUtils.UnpackColor( format, new IntPtr( pointer2 ), out color );
							float alpha = color.Alpha;
							this.data[ y * size.X + x ] = ( alpha > 0.01f );
							pointer2 += elementSize;
						}
					}
				}

				return true;
			}


			public bool GetValue( Vec2 position )
			{
				// Position is relative. On a 200x100 mask, (0.5, 0.25) maps to pixel (100, 25),
				// which is bit 25*200+100 = 5100. An X of 1.0 maps to 200 and is clamped to 199.
				Vec2i mapping = new Vec2i( ( int )( size.X * position.X ), ( int )( size.Y * position.Y ) );
				mapping.Clamp( Vec2i.Zero, new Vec2i( size.X - 1, size.Y - 1 ) );

				return data.Get( mapping.Y * size.X + mapping.X );
			}
		}
	}
}
