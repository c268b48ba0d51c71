// Stand-in for the engine's control manager: the root of a control tree covering the screen.
// It ticks the tree (then removes the controls marked with SetShouldDetach), draws it into a
// GuiRenderer and routes the mouse and keys into it. Sounds are not played.
using System;
using System.Collections.Generic;
using Engine.MathEx;
using Engine.Renderer;

namespace Engine.UISystem
{
	public class ControlManager : Control
	{
		Control captureControl;
		List<Button> pushedButtons = new List<Button>();

		public ControlManager()
		{
			attached = true;
			Size = new ScaleValue( ScaleType.Screen, new Vec2( 1, 1 ) );
		}

		/// <summary>Plays an interface sound: there is no sound here.</summary>
		public void PlaySound( string soundName )
		{
		}

		internal void SetCapture( Control control, bool capture )
		{
			if( capture )
				captureControl = control;
			else if( captureControl == control )
				captureControl = null;
		}

		internal void AddPushedButton( Button button )
		{
			if( !pushedButtons.Contains( button ) )
				pushedButtons.Add( button );
		}

		internal void ForgetControl( Control control )
		{
			if( captureControl == control )
				captureControl = null;
			Button button = control as Button;
			if( button != null )
				pushedButtons.Remove( button );
		}

		internal void DoTick( float delta )
		{
			CallTick( delta );
			RemoveShouldDetach( this );
		}

		static void RemoveShouldDetach( Control control )
		{
			foreach( Control child in control.Controls.ToArray() )
			{
				if( child.ShouldDetach )
					control.Controls.Remove( child );
				else
					RemoveShouldDetach( child );
			}
		}

		internal void DoRender( GuiRenderer renderer )
		{
			CallRenderUI( renderer );
		}

		internal bool DoMouseDown( EMouseButtons button )
		{
			if( captureControl != null )
				return captureControl.CallMouseDown( button );
			return CallMouseDown( button );
		}

		internal bool DoMouseUp( EMouseButtons button )
		{
			bool handled;
			if( captureControl != null )
				handled = captureControl.CallMouseUp( button );
			else
				handled = CallMouseUp( button );
			if( button == EMouseButtons.Left )
			{
				foreach( Button pushed in pushedButtons.ToArray() )
					pushed.ReleasePush();
				pushedButtons.Clear();
			}
			return handled;
		}

		internal bool DoMouseWheel( int delta )
		{
			return CallMouseWheel( delta );
		}

		internal void DoMouseMove()
		{
			CallMouseMove();
		}

		internal bool DoKeyDown( KeyEvent e )
		{
			return CallKeyDown( e );
		}

		internal bool DoKeyUp( KeyEvent e )
		{
			return CallKeyUp( e );
		}

		internal bool DoKeyPress( KeyPressEvent e )
		{
			return CallKeyPress( e );
		}
	}
}
