// Stand-in for the engine's button: Click fires on a left mouse up over the button after a left
// mouse down on it. Its state controls (children named Default, Over, Push, Active and Disable
// in the layout, made empty when the layout has none) are shown by its state when that
// changes; its Text is drawn centred.
using System;
using Engine.MathEx;
using Engine.Renderer;

namespace Engine.UISystem
{
	public class Button : Control
	{
		public delegate void ClickDelegate( Button sender );

		public event ClickDelegate Click;

		bool active;
		bool pushed;
		string soundClick = "";
		Font font;
		ColorValue textColor = new ColorValue( 1, 1, 1 );
		Control defaultControl;
		Control overControl;
		Control pushControl;
		Control activeControl;
		Control disableControl;
		int lastState = -1;

		public bool Active
		{
			get { return active; }
			set { active = value; }
		}

		/// <summary>Name of the sound played on a click.</summary>
		public string SoundClick
		{
			get { return soundClick; }
			set { soundClick = value != null ? value : ""; }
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

		Control GetStateControl( ref Control field, string name )
		{
			if( field == null )
			{
				field = Controls[ name ];
				if( field == null )
				{
					field = new Control();
					field.Name = name;
					field.Visible = false;
					Controls.Add( field );
				}
				lastState = -1;
			}
			return field;
		}

		public Control DefaultControl
		{
			get { return GetStateControl( ref defaultControl, "Default" ); }
		}

		public Control OverControl
		{
			get { return GetStateControl( ref overControl, "Over" ); }
		}

		public Control PushControl
		{
			get { return GetStateControl( ref pushControl, "Push" ); }
		}

		public Control ActiveControl
		{
			get { return GetStateControl( ref activeControl, "Active" ); }
		}

		public Control DisableControl
		{
			get { return GetStateControl( ref disableControl, "Disable" ); }
		}

		internal void ReleasePush()
		{
			pushed = false;
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			// The state controls of the layout are bound by their names.
			if( defaultControl == null )
				defaultControl = Controls[ "Default" ];
			if( overControl == null )
				overControl = Controls[ "Over" ];
			if( pushControl == null )
				pushControl = Controls[ "Push" ];
			if( activeControl == null )
				activeControl = Controls[ "Active" ];
			if( disableControl == null )
				disableControl = Controls[ "Disable" ];
			lastState = -1;
		}

		protected override void OnTick( float delta )
		{
			UpdateStateControls();
			base.OnTick( delta );
		}

		// 0 default, 1 over, 2 push, 3 active, 4 disabled
		int GetState()
		{
			if( !Enable )
				return 4;
			if( pushed && IsMouseOver )
				return 2;
			if( active )
				return 3;
			if( IsMouseOver )
				return 1;
			return 0;
		}

		/// <summary>Shows the state controls of the current state; only when the state changes, so that what the game sets in between stays.</summary>
		void UpdateStateControls()
		{
			int state = GetState();
			if( state == lastState )
				return;
			lastState = state;
			if( defaultControl != null )
				defaultControl.Visible = true;
			if( overControl != null )
				overControl.Visible = state == 1;
			if( pushControl != null )
				pushControl.Visible = state == 2;
			if( activeControl != null )
				activeControl.Visible = state == 3 || ( state == 1 && active );
			if( disableControl != null )
				disableControl.Visible = state == 4;
		}

		protected override bool OnMouseDown( EMouseButtons button )
		{
			bool handled = base.OnMouseDown( button );
			if( IsMouseInside() )
			{
				if( button == EMouseButtons.Left && Enable )
				{
					pushed = true;
					ControlManager manager = GetControlManager();
					if( manager != null )
						manager.AddPushedButton( this );
				}
				return true;
			}
			return handled;
		}

		protected override bool OnMouseUp( EMouseButtons button )
		{
			bool handled = base.OnMouseUp( button );
			if( IsMouseInside() )
			{
				if( button == EMouseButtons.Left && pushed )
				{
					pushed = false;
					PerformClick();
				}
				return true;
			}
			return handled;
		}

		void PerformClick()
		{
			if( soundClick != "" )
			{
				ControlManager manager = GetControlManager();
				if( manager != null )
					manager.PlaySound( soundClick );
			}
			if( Click != null )
				Click( this );
		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			base.OnRenderUI( renderer );
			TextBox.DrawText( renderer, this, font, Text, HorizontalAlign.Center, VerticalAlign.Center,
				textColor * GetTotalColorMultiplier() );
		}
	}
}
