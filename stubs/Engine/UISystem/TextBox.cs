// Stand-in for the engine's text box and edit box. A text box draws its Text (lines split at
// line breaks, and with WordWrap between words within its width) in its colour and font, placed
// by its text alignments. An edit box holds a text that its owner edits (TextChange on every
// change) and draws it at its left.
using System;
using System.Collections.Generic;
using Engine.MathEx;
using Engine.Renderer;

namespace Engine.UISystem
{
	public class TextBox : Control
	{
		Font font;
		ColorValue textColor = new ColorValue( 1, 1, 1 );
		HorizontalAlign textHorizontalAlign = HorizontalAlign.Left;
		VerticalAlign textVerticalAlign = VerticalAlign.Top;
		bool wordWrap;

		public Font Font
		{
			get { return font; }
			set { font = value; }
		}

		public ColorValue TextColor
		{
			get { return textColor; }
			set { textColor = value; }
		}

		public HorizontalAlign TextHorizontalAlign
		{
			get { return textHorizontalAlign; }
			set { textHorizontalAlign = value; }
		}

		public VerticalAlign TextVerticalAlign
		{
			get { return textVerticalAlign; }
			set { textVerticalAlign = value; }
		}

		public bool WordWrap
		{
			get { return wordWrap; }
			set { wordWrap = value; }
		}

		internal static void DrawText( GuiRenderer renderer, Control control, Font font, string text, HorizontalAlign horizontalAlign,
			VerticalAlign verticalAlign, ColorValue color, bool wordWrap = false )
		{
			if( string.IsNullOrEmpty( text ) )
				return;
			Font f = font != null ? font : renderer.DefaultFont;
			Rect rect = control.GetScreenRectangle();
			List<string> lines = new List<string>();
			foreach( string line in text.Replace( "\r", "" ).Split( '\n' ) )
			{
				if( wordWrap )
					lines.AddRange( BreakLine( renderer, f, line, rect.GetSize().X ) );
				else
					lines.Add( line );
			}
			float height = f.Height * lines.Count;
			float top;
			if( verticalAlign == VerticalAlign.Center )
				top = rect.GetCenter().Y - height * 0.5f;
			else if( verticalAlign == VerticalAlign.Bottom )
				top = rect.Bottom - height;
			else
				top = rect.Top;
			float x;
			if( horizontalAlign == HorizontalAlign.Center )
				x = rect.GetCenter().X;
			else if( horizontalAlign == HorizontalAlign.Right )
				x = rect.Right;
			else
				x = rect.Left;
			for( int n = 0; n < lines.Count; n++ )
				renderer.AddText( f, lines[ n ], new Vec2( x, top + n * f.Height ), horizontalAlign, VerticalAlign.Top, color );
		}

		/// <summary>A line broken between words into lines no wider than the width (a word wider than it stands alone).</summary>
		static List<string> BreakLine( GuiRenderer renderer, Font font, string line, float width )
		{
			List<string> lines = new List<string>();
			string current = "";
			foreach( string word in line.Split( ' ' ) )
			{
				string longer = current == "" ? word : current + " " + word;
				if( current != "" && font.GetTextLength( renderer, longer ) > width )
				{
					lines.Add( current );
					current = word;
				}
				else
					current = longer;
			}
			lines.Add( current );
			return lines;
		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			base.OnRenderUI( renderer );
			DrawText( renderer, this, font, Text, textHorizontalAlign, textVerticalAlign, textColor * GetTotalColorMultiplier(), wordWrap );
		}
	}

	public class EditBox : Control
	{
		public event DefaultEventDelegate TextChange;

		Font font;
		ColorValue textColor = new ColorValue( 1, 1, 1 );

		public Font Font
		{
			get { return font; }
			set { font = value; }
		}

		public ColorValue TextColor
		{
			get { return textColor; }
			set { textColor = value; }
		}

		internal override void OnTextChanged()
		{
			if( TextChange != null )
				TextChange( this );
		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			base.OnRenderUI( renderer );
			TextBox.DrawText( renderer, this, font, Text, HorizontalAlign.Left, VerticalAlign.Center, textColor * GetTotalColorMultiplier() );
		}
	}
}
