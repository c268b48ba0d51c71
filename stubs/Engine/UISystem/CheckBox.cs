// Stand-in for the engine's check box: a left click (down and up over it) toggles Checked,
// which raises CheckedChange. It draws a box at its left with a mark when checked, and its Text.
using System;
using Engine.MathEx;
using Engine.Renderer;

namespace Engine.UISystem
{
	public class CheckBox : Control
	{
		public delegate void CheckedChangeDelegate( CheckBox sender );

		public event CheckedChangeDelegate CheckedChange;

		bool isChecked;
		bool pushed;
		Font font;
		ColorValue textColor = new ColorValue( 1, 1, 1 );

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if( isChecked == value )
					return;
				isChecked = value;
				if( CheckedChange != null )
					CheckedChange( this );
			}
		}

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

		protected override bool OnMouseDown( EMouseButtons button )
		{
			bool handled = base.OnMouseDown( button );
			if( IsMouseInside() )
			{
				if( button == EMouseButtons.Left )
					pushed = true;
				return true;
			}
			return handled;
		}

		protected override bool OnMouseUp( EMouseButtons button )
		{
			bool handled = base.OnMouseUp( button );
			bool wasPushed = pushed;
			if( button == EMouseButtons.Left )
				pushed = false;
			if( IsMouseInside() )
			{
				if( button == EMouseButtons.Left && wasPushed )
					Checked = !Checked;
				return true;
			}
			return handled;
		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			base.OnRenderUI( renderer );
			Rect rect = GetScreenRectangle();
			ColorValue total = GetTotalColorMultiplier();
			float side = rect.GetSize().Y;
			float sideX = side / renderer.AspectRatio;
			Rect box = new Rect( rect.Left, rect.Top, rect.Left + sideX, rect.Bottom );
			renderer.AddQuad( box, new ColorValue( 1, 1, 1, 0.8f ) * total );
			if( isChecked )
			{
				Rect mark = new Rect( box.Left + sideX * 0.25f, box.Top + side * 0.25f, box.Right - sideX * 0.25f, box.Bottom - side * 0.25f );
				renderer.AddQuad( mark, new ColorValue( 0, 0, 0, 1 ) * total );
			}
			if( Text != "" )
			{
				renderer.AddText( font, Text, new Vec2( box.Right + sideX * 0.3f, rect.GetCenter().Y ), HorizontalAlign.Left,
					VerticalAlign.Center, textColor * total );
			}
		}
	}
}
