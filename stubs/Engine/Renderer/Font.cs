// Stand-in for the engine's fonts: a font is a name and a height in screen units (a fraction of
// the screen height); it is drawn and measured with a System.Drawing font of that many pixels.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using Engine.MathEx;

namespace Engine.Renderer
{
	public class Font
	{
		string name;
		float height;
		Dictionary<int, System.Drawing.Font> systemFonts = new Dictionary<int, System.Drawing.Font>();

		static Bitmap measureBitmap = new Bitmap( 1, 1 );
		static Graphics measureGraphics = Graphics.FromImage( measureBitmap );

		internal Font( string name, float height )
		{
			this.name = name;
			this.height = height;
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>Line height in screen units (a fraction of the screen height).</summary>
		public float Height
		{
			get { return height; }
		}

		static string FamilyName( string name )
		{
			if( !string.IsNullOrEmpty( name ) )
			{
				using( InstalledFontCollection installed = new InstalledFontCollection() )
				{
					foreach( FontFamily family in installed.Families )
					{
						if( string.Equals( family.Name, name, StringComparison.OrdinalIgnoreCase ) )
							return family.Name;
					}
				}
			}
			return FontFamily.GenericSansSerif.Name;
		}

		/// <summary>The System.Drawing font of this font for a screen so many pixels high.</summary>
		internal System.Drawing.Font GetSystemFont( int screenPixelHeight )
		{
			int pixels = Math.Max( 1, (int)Math.Round( height * screenPixelHeight ) );
			System.Drawing.Font font;
			if( !systemFonts.TryGetValue( pixels, out font ) )
			{
				// The em size is a bit below the line height, as with usual fonts.
				font = new System.Drawing.Font( FamilyName( name ), Math.Max( 1, pixels * 0.8f ), GraphicsUnit.Pixel );
				systemFonts[ pixels ] = font;
			}
			return font;
		}

		static Vec2i ScreenPixels( GuiRenderer renderer )
		{
			if( renderer != null )
				return renderer.ViewportSize;
			return GuiRenderer.CurrentScreenPixels;
		}

		/// <summary>Width of a text in screen units (a fraction of the screen width).</summary>
		public float GetTextLength( GuiRenderer renderer, string text )
		{
			if( string.IsNullOrEmpty( text ) )
				return 0;
			Vec2i screen = ScreenPixels( renderer );
			System.Drawing.Font font = GetSystemFont( screen.Y );
			SizeF size;
			lock( measureGraphics )
			{
				using( StringFormat format = new StringFormat( StringFormat.GenericTypographic ) )
				{
					format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
					size = measureGraphics.MeasureString( text, font, new PointF( 0, 0 ), format );
				}
			}
			return size.Width / screen.X;
		}

		public float GetCharacterWidth( GuiRenderer renderer, char character )
		{
			return GetTextLength( renderer, character.ToString() );
		}
	}

	public class FontManager
	{
		static FontManager instance = new FontManager();
		Dictionary<string, Font> fonts = new Dictionary<string, Font>( StringComparer.OrdinalIgnoreCase );

		public static FontManager Instance
		{
			get { return instance; }
		}

		/// <summary>A font by name and line height in screen units; an unknown name gets the default family.</summary>
		public Font LoadFont( string name, float height )
		{
			if( name == null )
				name = "";
			string key = name + "|" + height.ToString( System.Globalization.CultureInfo.InvariantCulture );
			Font font;
			if( !fonts.TryGetValue( key, out font ) )
			{
				font = new Font( name, height );
				fonts[ key ] = font;
			}
			return font;
		}
	}
}
