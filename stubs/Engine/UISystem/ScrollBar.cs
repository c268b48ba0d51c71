// Stand-in for the engine's scroll bar: Value within ValueRange (ValueChange on every change),
// set by pressing the left button on the bar and dragging. It is horizontal when it is wider
// than high on the screen. Its thumb, BarControl, is the child named Bar in the layout (a plain
// light control, made when the bar is attached, when there is none), placed by the value.
using System;
using Engine.MathEx;
using Engine.Renderer;

namespace Engine.UISystem
{
	public class ScrollBar : Control
	{
		public delegate void ValueChangeDelegate( ScrollBar sender );

		public event ValueChangeDelegate ValueChange;

		Range valueRange = new Range( 0, 1 );
		float value;
		Control barControl;
		bool dragging;

		public Range ValueRange
		{
			get { return valueRange; }
			set
			{
				valueRange = value;
				Value = this.value;
			}
		}

		public float Value
		{
			get { return value; }
			set
			{
				float min = Math.Min( valueRange.Minimum, valueRange.Maximum );
				float max = Math.Max( valueRange.Minimum, valueRange.Maximum );
				float newValue = Math.Max( min, Math.Min( max, value ) );
				if( newValue == this.value )
					return;
				this.value = newValue;
				UpdateBar();
				if( ValueChange != null )
					ValueChange( this );
			}
		}

		public Control BarControl
		{
			get
			{
				if( barControl == null )
				{
					CreateBar();
					UpdateBar();
				}
				return barControl;
			}
		}

		void CreateBar()
		{
			barControl = Controls[ "Bar" ];
			if( barControl == null )
			{
				barControl = new Control();
				barControl.Name = "Bar";
				barControl.BackColor = new ColorValue( 1, 1, 1, 0.8f );
				barControl.TopMost = true;
				Controls.Add( barControl );
			}
		}

		bool IsHorizontal()
		{
			Vec2 size = GetScreenSize();
			Vec2 pixels = ScreenPixels;
			return size.X * pixels.X >= size.Y * pixels.Y;
		}

		/// <summary>Where the value is between the ends of the range, 0..1.</summary>
		float GetFraction()
		{
			float length = valueRange.Maximum - valueRange.Minimum;
			if( length == 0 )
				return 0;
			return ( value - valueRange.Minimum ) / length;
		}

		void UpdateBar()
		{
			if( barControl == null )
				return;
			bool horizontal = IsHorizontal();
			ScaleValue size = barControl.Size;
			if( size.Type != ScaleType.Parent )
			{
				// The thumb's size is taken in parent units so it can be placed by fractions.
				Vec2 screen = barControl.GetScreenSize();
				Vec2 own = GetScreenSize();
				size = new ScaleValue( ScaleType.Parent, new Vec2( own.X != 0 ? screen.X / own.X : 0, own.Y != 0 ? screen.Y / own.Y : 0 ) );
			}
			if( size.Value == new Vec2( 1, 1 ) )
				size.Value = horizontal ? new Vec2( 0.05f, 1 ) : new Vec2( 1, 0.05f );
			barControl.Size = size;
			barControl.HorizontalAlign = HorizontalAlign.Left;
			barControl.VerticalAlign = VerticalAlign.Top;
			float fraction = GetFraction();
			if( horizontal )
				barControl.Position = new ScaleValue( ScaleType.Parent, new Vec2( fraction * ( 1 - size.Value.X ), 0 ) );
			else
				barControl.Position = new ScaleValue( ScaleType.Parent, new Vec2( 0, fraction * ( 1 - size.Value.Y ) ) );
		}

		void SetValueByMouse()
		{
			Vec2 local = ScreenToLocal( ScreenMousePosition );
			float fraction = IsHorizontal() ? local.X : local.Y;
			fraction = Math.Max( 0, Math.Min( 1, fraction ) );
			Value = valueRange.Minimum + fraction * ( valueRange.Maximum - valueRange.Minimum );
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			if( barControl == null )
				CreateBar();
			UpdateBar();
		}

		protected override bool OnMouseDown( EMouseButtons button )
		{
			bool handled = base.OnMouseDown( button );
			if( IsMouseInside() )
			{
				if( button == EMouseButtons.Left )
				{
					dragging = true;
					Capture = true;
					SetValueByMouse();
				}
				return true;
			}
			return handled;
		}

		protected override bool OnMouseUp( EMouseButtons button )
		{
			bool handled = base.OnMouseUp( button );
			if( button == EMouseButtons.Left && dragging )
			{
				dragging = false;
				Capture = false;
				return true;
			}
			return handled || IsMouseInside();
		}

		protected override void OnMouseMove()
		{
			base.OnMouseMove();
			if( dragging )
				SetValueByMouse();
		}
	}
}
