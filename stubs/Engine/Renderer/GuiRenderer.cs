// Stand-in for the engine's GUI renderer: it collects what the controls hand it during a frame
// (quads, texts, lines, triangles, in screen units 0..1 on both axes) and the host window draws
// that list with GDI+.
using System;
using System.Collections.Generic;
using Engine.MathEx;
using Engine.UISystem;

namespace Engine.Renderer
{
	public class GuiRenderer
	{
		public class TriangleVertex
		{
			public Vec2 Position;
			public ColorValue Color;
			public Vec2 TexCoord;

			public TriangleVertex( Vec2 position, ColorValue color, Vec2 texCoord )
			{
				Position = position;
				Color = color;
				TexCoord = texCoord;
			}
		}

		public class CustomShaderModeParameter
		{
			public string Name;
			public Vec4 Value;

			public CustomShaderModeParameter( string name, Vec4 value )
			{
				Name = name;
				Value = value;
			}
		}

		internal enum ItemType
		{
			Quad,
			Text,
			Line,
			Triangles,
		}

		/// <summary>One thing to draw, with the clip rectangle in force when it was added.</summary>
		internal class Item
		{
			public ItemType Type;
			public Rect Rectangle;
			public Rect TextureCoord;
			public Texture Texture;
			public ColorValue Color;
			public Font Font;
			public string Text;
			public Vec2 Start;
			public Vec2 End;
			public HorizontalAlign HorizontalAlign;
			public VerticalAlign VerticalAlign;
			public List<TriangleVertex> Vertices;
			public Rect? Clip;
		}

		List<Item> items = new List<Item>();
		Stack<Rect> clips = new Stack<Rect>();
		Vec2i viewportSize = new Vec2i( 1024, 768 );
		Font defaultFont;

		internal static Vec2i CurrentScreenPixels
		{
			get
			{
				if( EngineApp.Instance != null && EngineApp.Instance.ScreenGuiRenderer != null )
					return EngineApp.Instance.ScreenGuiRenderer.ViewportSize;
				return new Vec2i( 1024, 768 );
			}
		}

		/// <summary>Size of the screen in pixels.</summary>
		public Vec2i ViewportSize
		{
			get { return viewportSize; }
			internal set { viewportSize = value; }
		}

		/// <summary>Width of the screen divided by its height.</summary>
		public float AspectRatio
		{
			get { return viewportSize.Y != 0 ? (float)viewportSize.X / viewportSize.Y : 1; }
		}

		public Font DefaultFont
		{
			get
			{
				if( defaultFont == null )
					defaultFont = FontManager.Instance.LoadFont( "", 0.03f );
				return defaultFont;
			}
		}

		internal List<Item> Items
		{
			get { return items; }
		}

		internal void Clear()
		{
			items.Clear();
			clips.Clear();
		}

		internal void PushClipRectangle( Rect rectangle )
		{
			if( clips.Count != 0 )
			{
				Rect outer = clips.Peek();
				rectangle = new Rect( Math.Max( rectangle.Left, outer.Left ), Math.Max( rectangle.Top, outer.Top ),
					Math.Min( rectangle.Right, outer.Right ), Math.Min( rectangle.Bottom, outer.Bottom ) );
			}
			clips.Push( rectangle );
		}

		internal void PopClipRectangle()
		{
			if( clips.Count != 0 )
				clips.Pop();
		}

		Item Add( ItemType type )
		{
			Item item = new Item();
			item.Type = type;
			if( clips.Count != 0 )
				item.Clip = clips.Peek();
			items.Add( item );
			return item;
		}

		/// <summary>A rectangle filled with a part of a texture (texture coordinates 0..1), or with the colour alone when the texture is null.</summary>
		public void AddQuad( Rect rectangle, Rect textureCoord, Texture texture, ColorValue color )
		{
			Item item = Add( ItemType.Quad );
			item.Rectangle = rectangle;
			item.TextureCoord = textureCoord;
			item.Texture = texture;
			item.Color = color;
		}

		/// <summary>A rectangle filled with a colour.</summary>
		public void AddQuad( Rect rectangle, ColorValue color )
		{
			AddQuad( rectangle, new Rect( 0, 0, 1, 1 ), null, color );
		}

		/// <summary>A text placed by its alignment around the position: Left starts there, Center is centred on it, Right ends there.</summary>
		public void AddText( Font font, string text, Vec2 position, HorizontalAlign horizontalAlign, VerticalAlign verticalAlign, ColorValue color )
		{
			if( string.IsNullOrEmpty( text ) )
				return;
			Item item = Add( ItemType.Text );
			item.Font = font != null ? font : DefaultFont;
			item.Text = text;
			item.Start = position;
			item.HorizontalAlign = horizontalAlign;
			item.VerticalAlign = verticalAlign;
			item.Color = color;
		}

		public void AddText( string text, Vec2 position, HorizontalAlign horizontalAlign, VerticalAlign verticalAlign, ColorValue color )
		{
			AddText( null, text, position, horizontalAlign, verticalAlign, color );
		}

		public void AddLine( Vec2 start, Vec2 end, ColorValue color )
		{
			Item item = Add( ItemType.Line );
			item.Start = start;
			item.End = end;
			item.Color = color;
		}

		/// <summary>Triangles, three vertices each, filled with the texture (or the vertex colour when it is null).</summary>
		public void AddTriangles( List<TriangleVertex> vertices, Texture texture, bool clamp )
		{
			Item item = Add( ItemType.Triangles );
			item.Vertices = new List<TriangleVertex>( vertices );
			item.Texture = texture;
		}
	}
}
