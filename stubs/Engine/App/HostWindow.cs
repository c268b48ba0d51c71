// Stand-in for the engine's render window: a WinForms form that shows the last frame of the
// screen's GuiRenderer, drawn with GDI+, and hands its mouse and keys to the application.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;

namespace Engine
{
	class HostWindow : Form
	{
		EngineApp app;
		Bitmap frame;

		public HostWindow( EngineApp app )
		{
			this.app = app;
			Text = "Game";
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			KeyPreview = true;
			SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Opaque, true );
			ApplyVideoMode( app.VideoMode, app.FullScreen );
		}

		public void ApplyVideoMode( Vec2i size, bool fullScreen )
		{
			// Full screen here is only a borderless maximized window and the display's resolution
			// stays as it is, while the engine's full screen switches the display to the video
			// mode.
			if( fullScreen )
			{
				FormBorderStyle = FormBorderStyle.None;
				WindowState = FormWindowState.Maximized;
			}
			else
			{
				WindowState = FormWindowState.Normal;
				FormBorderStyle = FormBorderStyle.FixedSingle;
				ClientSize = new Size( size.X, size.Y );
			}
		}

		// Drawing

		/// <summary>Draws a frame of the renderer into the window's back buffer and shows it.</summary>
		public void Present( GuiRenderer renderer )
		{
			// A window that isn't shown (the application created but not run) has nobody to see the frame.
			if( !Visible )
				return;
			int width = Math.Max( 1, ClientSize.Width );
			int height = Math.Max( 1, ClientSize.Height );
			if( frame == null || frame.Width != width || frame.Height != height )
			{
				if( frame != null )
					frame.Dispose();
				frame = new Bitmap( width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
			}
			using( Graphics graphics = Graphics.FromImage( frame ) )
				Draw( graphics, renderer, width, height );
			Invalidate();
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			if( frame != null )
				e.Graphics.DrawImageUnscaled( frame, 0, 0 );
			else
				e.Graphics.Clear( Color.Black );
		}

		static Color ToColor( ColorValue color )
		{
			return Color.FromArgb( Clamp255( color.Alpha ), Clamp255( color.Red ), Clamp255( color.Green ), Clamp255( color.Blue ) );
		}

		static int Clamp255( float value )
		{
			return Math.Max( 0, Math.Min( 255, (int)( value * 255 + 0.5f ) ) );
		}

		static ImageAttributes ColorAttributes( ColorValue color )
		{
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix00 = Math.Max( 0, color.Red );
			matrix.Matrix11 = Math.Max( 0, color.Green );
			matrix.Matrix22 = Math.Max( 0, color.Blue );
			matrix.Matrix33 = Math.Max( 0, Math.Min( 1, color.Alpha ) );
			ImageAttributes attributes = new ImageAttributes();
			attributes.SetColorMatrix( matrix );
			attributes.SetWrapMode( WrapMode.TileFlipXY );
			return attributes;
		}

		static void Draw( Graphics graphics, GuiRenderer renderer, int width, int height )
		{
			graphics.Clear( Color.Black );
			graphics.InterpolationMode = InterpolationMode.Bilinear;
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			foreach( GuiRenderer.Item item in renderer.Items )
			{
				if( item.Clip.HasValue )
				{
					Rect clip = item.Clip.Value;
					graphics.SetClip( new RectangleF( clip.Left * width, clip.Top * height,
						( clip.Right - clip.Left ) * width, ( clip.Bottom - clip.Top ) * height ) );
				}
				else
					graphics.ResetClip();
				try
				{
					DrawItem( graphics, item, width, height );
				}
				catch( Exception )
				{
					// A degenerate shape (an empty rectangle, say) draws nothing.
				}
			}
			graphics.ResetClip();
		}

		static void DrawItem( Graphics graphics, GuiRenderer.Item item, int width, int height )
		{
			switch( item.Type )
			{
			case GuiRenderer.ItemType.Quad:
				{
					RectangleF dest = new RectangleF( item.Rectangle.Left * width, item.Rectangle.Top * height,
						( item.Rectangle.Right - item.Rectangle.Left ) * width, ( item.Rectangle.Bottom - item.Rectangle.Top ) * height );
					if( !( dest.Width > 0 && dest.Height > 0 ) || float.IsInfinity( dest.Width + dest.Height + dest.X + dest.Y ) || float.IsNaN( dest.X + dest.Y ) || item.Color.Alpha <= 0 )
						return;
					Bitmap bitmap = item.Texture != null ? item.Texture.Bitmap : null;
					if( bitmap == null )
					{
						if( item.Texture == null )
						{
							using( SolidBrush brush = new SolidBrush( ToColor( item.Color ) ) )
								graphics.FillRectangle( brush, dest );
						}
						// A quad whose texture has no bitmap draws nothing in this stub, while the
						// engine draws it with its texture.
						return;
					}
					Rect coord = item.TextureCoord;
					RectangleF source = new RectangleF( coord.Left * bitmap.Width, coord.Top * bitmap.Height,
						( coord.Right - coord.Left ) * bitmap.Width, ( coord.Bottom - coord.Top ) * bitmap.Height );
					using( ImageAttributes attributes = ColorAttributes( item.Color ) )
					{
						PointF[] points = { new PointF( dest.Left, dest.Top ), new PointF( dest.Right, dest.Top ), new PointF( dest.Left, dest.Bottom ) };
						graphics.DrawImage( bitmap, points, source, GraphicsUnit.Pixel, attributes );
					}
				}
				break;

			case GuiRenderer.ItemType.Text:
				{
					System.Drawing.Font font = item.Font.GetSystemFont( height );
					using( StringFormat format = new StringFormat( StringFormat.GenericTypographic ) )
						DrawText( graphics, item, font, format, width, height );
				}
				break;

			case GuiRenderer.ItemType.Line:
				using( Pen pen = new Pen( ToColor( item.Color ) ) )
					graphics.DrawLine( pen, item.Start.X * width, item.Start.Y * height, item.End.X * width, item.End.Y * height );
				break;

			case GuiRenderer.ItemType.Triangles:
				DrawTriangles( graphics, item, width, height );
				break;
			}
		}

		/// <summary>
		/// Textured triangles are drawn in pairs as parallelograms (the first triangle of each pair
		/// gives the corners and the texture coordinates: top left, top right, bottom left), which
		/// is how rotated rectangles come; untextured ones are filled in their first vertex's colour.
		/// </summary>
		static void DrawText( Graphics graphics, GuiRenderer.Item item, System.Drawing.Font font, StringFormat format, int width, int height )
		{
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			SizeF size = graphics.MeasureString( item.Text, font, new PointF( 0, 0 ), format );
			float x = item.Start.X * width;
			float y = item.Start.Y * height;
			float lineHeight = item.Font.Height * height;
			if( item.HorizontalAlign == HorizontalAlign.Center )
				x -= size.Width * 0.5f;
			else if( item.HorizontalAlign == HorizontalAlign.Right )
				x -= size.Width;
			if( item.VerticalAlign == VerticalAlign.Center )
				y -= lineHeight * 0.5f;
			else if( item.VerticalAlign == VerticalAlign.Bottom )
				y -= lineHeight;
			using( SolidBrush brush = new SolidBrush( ToColor( item.Color ) ) )
				graphics.DrawString( item.Text, font, brush, x, y, format );
		}

		static void DrawTriangles( Graphics graphics, GuiRenderer.Item item, int width, int height )
		{
			List<GuiRenderer.TriangleVertex> v = item.Vertices;
			Bitmap bitmap = item.Texture != null ? item.Texture.Bitmap : null;
			if( bitmap != null && v.Count % 6 == 0 )
			{
				for( int n = 0; n < v.Count; n += 6 )
				{
					PointF[] points = { ToPoint( v[ n ].Position, width, height ), ToPoint( v[ n + 1 ].Position, width, height ),
						ToPoint( v[ n + 2 ].Position, width, height ) };
					Vec2 t0 = v[ n ].TexCoord;
					Vec2 t1 = v[ n + 1 ].TexCoord;
					Vec2 t2 = v[ n + 2 ].TexCoord;
					RectangleF source = new RectangleF( t0.X * bitmap.Width, t0.Y * bitmap.Height,
						( t1.X - t0.X ) * bitmap.Width, ( t2.Y - t0.Y ) * bitmap.Height );
					using( ImageAttributes attributes = ColorAttributes( v[ n ].Color ) )
						graphics.DrawImage( bitmap, points, source, GraphicsUnit.Pixel, attributes );
				}
				return;
			}
			// Textured triangles that don't come in whole pairs of six vertices are skipped in
			// this stub, while the engine draws any textured triangle list.
			if( item.Texture != null )
				return;
			for( int n = 0; n + 2 < v.Count; n += 3 )
			{
				PointF[] points = { ToPoint( v[ n ].Position, width, height ), ToPoint( v[ n + 1 ].Position, width, height ),
					ToPoint( v[ n + 2 ].Position, width, height ) };
				// Each triangle takes its first vertex's colour in this stub, while the engine
				// blends the colours of all three vertices across the triangle.
				using( SolidBrush brush = new SolidBrush( ToColor( v[ n ].Color ) ) )
					graphics.FillPolygon( brush, points );
			}
		}

		static PointF ToPoint( Vec2 position, int width, int height )
		{
			return new PointF( position.X * width, position.Y * height );
		}

		// Input

		Vec2 ToScreen( Point point )
		{
			return new Vec2( (float)point.X / Math.Max( 1, ClientSize.Width ), (float)point.Y / Math.Max( 1, ClientSize.Height ) );
		}

		static bool ToButton( MouseButtons buttons, out EMouseButtons button )
		{
			button = EMouseButtons.Left;
			if( buttons == MouseButtons.Left )
				return true;
			if( buttons == MouseButtons.Right )
			{
				button = EMouseButtons.Right;
				return true;
			}
			if( buttons == MouseButtons.Middle )
			{
				button = EMouseButtons.Middle;
				return true;
			}
			return false;
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			app.DoMouseMove( ToScreen( e.Location ) );
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );
			EMouseButtons button;
			app.DoMouseMove( ToScreen( e.Location ) );
			if( ToButton( e.Button, out button ) )
				app.DoMouseDown( button );
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );
			EMouseButtons button;
			app.DoMouseMove( ToScreen( e.Location ) );
			if( ToButton( e.Button, out button ) )
				app.DoMouseUp( button );
		}

		protected override void OnMouseWheel( MouseEventArgs e )
		{
			base.OnMouseWheel( e );
			app.DoMouseWheel( e.Delta );
		}

		static bool ToKey( Keys keys, out EKeys key )
		{
			int code = (int)( keys & Keys.KeyCode );
			if( keys == Keys.ShiftKey || keys == Keys.LShiftKey || keys == Keys.RShiftKey )
				code = (int)EKeys.Shift;
			else if( keys == Keys.ControlKey || keys == Keys.LControlKey || keys == Keys.RControlKey )
				code = (int)EKeys.Control;
			else if( keys == Keys.Menu || keys == Keys.LMenu || keys == Keys.RMenu )
				code = (int)EKeys.Alt;
			key = (EKeys)code;
			return code != 0 && Enum.IsDefined( typeof( EKeys ), key );
		}

		protected override void OnKeyDown( KeyEventArgs e )
		{
			base.OnKeyDown( e );
			EKeys key;
			if( ToKey( e.KeyCode, out key ) )
				app.DoKeyDown( new KeyEvent( key ) );
		}

		protected override void OnKeyUp( KeyEventArgs e )
		{
			base.OnKeyUp( e );
			EKeys key;
			if( ToKey( e.KeyCode, out key ) )
				app.DoKeyUp( new KeyEvent( key ) );
		}

		protected override void OnKeyPress( KeyPressEventArgs e )
		{
			base.OnKeyPress( e );
			app.DoKeyPress( new KeyPressEvent( e.KeyChar ) );
		}

		protected override void OnFormClosing( FormClosingEventArgs e )
		{
			app.SetNeedExit();
			base.OnFormClosing( e );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && frame != null )
			{
				frame.Dispose();
				frame = null;
			}
			base.Dispose( disposing );
		}
	}
}
