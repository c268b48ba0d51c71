// Stand-in for the engine's textures: images under Data/ loaded with System.Drawing (kept as
// bitmaps for the host window to draw), and render-target textures that hold no pixels.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Engine.FileSystem;
using Engine.MathEx;

namespace Engine.Renderer
{
	public class Texture
	{
		public enum Type
		{
			Type2D,
			Type3D,
			Cubemap,
		}

		public enum Usage
		{
			Static,
			Dynamic,
			RenderTarget,
		}

		string name;
		Vec2i sourceSize;
		Bitmap bitmap;
		bool disposed;

		internal Texture( string name, Vec2i sourceSize, Bitmap bitmap )
		{
			this.name = name;
			this.sourceSize = sourceSize;
			this.bitmap = bitmap;
		}

		/// <summary>The virtual file name the texture was loaded from (or its unique name).</summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>Size of the image in pixels.</summary>
		public Vec2i SourceSize
		{
			get { return sourceSize; }
		}

		public Vec2i Size
		{
			get { return sourceSize; }
		}

		internal Bitmap Bitmap
		{
			get { return disposed ? null : bitmap; }
		}

		public HardwarePixelBuffer GetBuffer()
		{
			return new HardwarePixelBuffer( this );
		}

		public void Dispose()
		{
			if( disposed )
				return;
			disposed = true;
			TextureManager.Instance.Remove( this );
			if( bitmap != null )
				bitmap.Dispose();
		}
	}

	public class HardwarePixelBuffer
	{
		Texture texture;
		RenderTexture renderTarget;

		internal HardwarePixelBuffer( Texture texture )
		{
			this.texture = texture;
		}

		public RenderTexture GetRenderTarget()
		{
			if( renderTarget == null )
				renderTarget = new RenderTexture();
			return renderTarget;
		}
	}

	public class TextureManager
	{
		static TextureManager instance = new TextureManager();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>( StringComparer.OrdinalIgnoreCase );
		int uniqueCounter;

		public static TextureManager Instance
		{
			get { return instance; }
		}

		static string Normalize( string virtualFileName )
		{
			return virtualFileName.Replace( '/', '\\' );
		}

		/// <summary>The texture of an image file under Data/; null when the file does not exist.</summary>
		public Texture Load( string virtualFileName, Texture.Type type, int mipmaps )
		{
			if( string.IsNullOrEmpty( virtualFileName ) )
				return null;
			string key = Normalize( virtualFileName );
			Texture texture;
			if( textures.TryGetValue( key, out texture ) )
				return texture;

			string realPath = VirtualFileSystem.GetRealPathByVirtual( virtualFileName );
			if( !File.Exists( realPath ) )
				return null;

			Bitmap bitmap = ImageManager.LoadBitmap( realPath );
			if( bitmap == null )
			{
				Log.Warning( "TextureManager: Cannot read image \"{0}\".", virtualFileName );
				texture = new Texture( virtualFileName, new Vec2i( 1, 1 ), null );
			}
			else
				texture = new Texture( virtualFileName, new Vec2i( bitmap.Width, bitmap.Height ), bitmap );
			textures[ key ] = texture;
			return texture;
		}

		public Texture Load( string virtualFileName, Texture.Type type )
		{
			return Load( virtualFileName, type, 0 );
		}

		public Texture Load( string virtualFileName )
		{
			return Load( virtualFileName, Texture.Type.Type2D, 0 );
		}

		/// <summary>A texture to render into: there is no 3D renderer, so it holds no pixels.</summary>
		public Texture Create( string name, Texture.Type type, Vec2i size, int mipmaps, int flags, PixelFormat format, Texture.Usage usage )
		{
			Texture texture = new Texture( name, size, null );
			textures[ Normalize( name ) ] = texture;
			return texture;
		}

		public string GetUniqueName( string prefix )
		{
			while( true )
			{
				string name = prefix + uniqueCounter.ToString();
				uniqueCounter++;
				if( !textures.ContainsKey( name ) )
					return name;
			}
		}

		internal void Remove( Texture texture )
		{
			Texture existing;
			string key = Normalize( texture.Name );
			if( textures.TryGetValue( key, out existing ) && existing == texture )
				textures.Remove( key );
		}
	}

	public static class ImageManager
	{
		internal static Bitmap LoadBitmap( string realPath )
		{
			try
			{
				// Read through a memory copy so the file is not kept open.
				using( MemoryStream stream = new MemoryStream( File.ReadAllBytes( realPath ) ) )
				using( Image image = Image.FromStream( stream ) )
				{
					Bitmap bitmap = new Bitmap( image.Width, image.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
					using( Graphics graphics = Graphics.FromImage( bitmap ) )
						graphics.DrawImage( image, 0, 0, image.Width, image.Height );
					return bitmap;
				}
			}
			catch( Exception )
			{
				return null;
			}
		}

		/// <summary>
		/// Reads an image under Data/ into A8R8G8B8 pixels (4 bytes a pixel: blue, green, red,
		/// alpha), row after row with no padding. One face, one mipmap, depth 1.
		/// </summary>
		public static bool LoadFromFile( string virtualFileName, out byte[] data, out Vec2i size, out int depth,
			out PixelFormat format, out int numFaces, out int numMipmaps, out string error )
		{
			data = null;
			size = Vec2i.Zero;
			depth = 1;
			format = PixelFormat.A8R8G8B8;
			numFaces = 1;
			numMipmaps = 1;
			error = null;

			string realPath = VirtualFileSystem.GetRealPathByVirtual( virtualFileName );
			if( !File.Exists( realPath ) )
			{
				error = string.Format( "File not found \"{0}\"", virtualFileName );
				return false;
			}
			Bitmap bitmap = LoadBitmap( realPath );
			if( bitmap == null )
			{
				error = string.Format( "Cannot read image \"{0}\"", virtualFileName );
				return false;
			}
			using( bitmap )
			{
				size = new Vec2i( bitmap.Width, bitmap.Height );
				data = new byte[ bitmap.Width * bitmap.Height * 4 ];
				BitmapData locked = bitmap.LockBits( new Rectangle( 0, 0, bitmap.Width, bitmap.Height ),
					ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
				try
				{
					for( int y = 0; y < bitmap.Height; y++ )
						Marshal.Copy( new IntPtr( locked.Scan0.ToInt64() + (long)y * locked.Stride ), data, y * bitmap.Width * 4, bitmap.Width * 4 );
				}
				finally
				{
					bitmap.UnlockBits( locked );
				}
			}
			return true;
		}
	}
}
