/*
 * Builds the in-level menu from its layout and wires each named button. Continue and Escape detach
 * only this menu, and the Pause, Save, Load, Options and Help windows are added as children of the
 * menu. MainMenu stores the autosave and then tears the level down.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// The menu of a level. The level stays paused while it is open; leaving for the main menu
	/// keeps the level in the profile's autosave.
	/// </summary>
	public class HOMenuWindow : Control
	{
		Control window;

		protected override void OnAttach()
		{
			base.OnAttach();

			window = ControlDeclarationManager.Instance.CreateControl( "Gui\\MyGUI\\HOMenu.gui" );
			Controls.Add( window );
			BackColor = new ColorValue( 0, 0, 0, 0.75f );
			MouseCover = true;

			( (Button)window.Controls[ "Continue" ] ).Click += delegate( Button sender ) { SetShouldDetach(); };
			( (Button)window.Controls[ "Pause" ] ).Click += delegate( Button sender ) { Controls.Add( new HOPauseWindow() ); };
			( (Button)window.Controls[ "Save" ] ).Click += delegate( Button sender ) { Controls.Add( new HOSaveWindow() ); };
			( (Button)window.Controls[ "Load" ] ).Click += delegate( Button sender ) { Controls.Add( new HOLoadWindow() ); };
			( (Button)window.Controls[ "Options" ] ).Click += delegate( Button sender ) { Controls.Add( new HOOptionsWindow() ); };
			( (Button)window.Controls[ "Help" ] ).Click += delegate( Button sender ) { Controls.Add( new HOHelpWindow() ); };
			( (Button)window.Controls[ "MainMenu" ] ).Click += MainMenu_Click;
		}

		/// <summary>
		/// The autosave is written before ReturnToMainMenu, which detaches every screen control and
		/// destroys the map. With no current profile nothing is saved.
		/// </summary>
		void MainMenu_Click( Button sender )
		{
			if( HOUserProfileManager.Instance.CurentUserProfile != null )
				HOUserProfileManager.Instance.CurentUserProfile.SaveGame( "autosave.world" );
			HOMainMenuWindow.ReturnToMainMenu();
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			// Child windows get the key first, so Escape closes only the topmost window that
			// handles it.
			if( base.OnKeyDown( e ) )
				return true;

			if( e.Key == EKeys.Escape )
			{
				SetShouldDetach();
				return true;
			}
			return false;
		}
	}
}
