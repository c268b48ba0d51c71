/*
 * Shows the newspaper screen. The Start button or the C key adds a mode-selection window as a
 * child of this control, and Escape detaches it.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MathEx;
using GameEntities;


namespace Game
{
	public class NewspaperWindow : Control
	{
		public NewspaperWindow()
		{
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			Control window = ControlDeclarationManager.Instance.CreateControl( "Gui\\MyGUI\\HONewspaper.gui" );
			Controls.Add( window );

			( ( Button )window.Controls[ "Start" ] ).Click += new Button.ClickDelegate( Start_Click );
			MouseCover = true;
		}

		void Start_Click( Object sender )
		{
			// Each call adds a new selection window, so repeated clicks or C presses stack them.
			Controls.Add(new HOSelectModeWindow());
		}
		protected override bool OnKeyDown( KeyEvent e )
		{
			// Close by esc
			if( base.OnKeyDown( e ) )
				return true;

			if( e.Key == EKeys.Escape )
			{
				SetShouldDetach();
				return true;
			}

			if( e.Key == EKeys.C )
			{
				Start_Click(null);
				return true;
			}

			return false;
		}
	}
}
