using System;
using Engine;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// The main menu: each button opens its window on top of the menu.
	/// </summary>
	public class HOMainMenuWindow : Control
	{
		Control window;

		protected override void OnAttach()
		{
			base.OnAttach();

			window = ControlDeclarationManager.Instance.CreateControl( "Gui\\MyGUI\\HOMainMenu.gui" );
			Controls.Add( window );
			MouseCover = true;

			AddWindowButton( "Profile", delegate() { return new ProfileSelect(); } );
			AddWindowButton( "Options", delegate() { return new HOOptionsWindow(); } );
			AddWindowButton( "Help", delegate() { return new HOHelpWindow(); } );
			AddWindowButton( "About", delegate() { return new AboutWindow(); } );
			AddWindowButton( "Load", delegate() { return WithProfile( new HOLoadWindow() ); } );
			AddWindowButton( "Continue", delegate() { return WithProfile( new HOConfirmContinueWindow() ); } );
			AddWindowButton( "NewGame", delegate() { return WithProfile( new NewspaperWindow() ); } );
			AddWindowButton( "Exit", delegate() { return new HOConfirmExitWindow(); } );
		}

		/// <summary>The saves and statistics are the current profile's: with no profile yet, the player makes one first.</summary>
		static Control WithProfile( Control window )
		{
			if( HOUserProfileManager.Instance.CurentUserProfile == null )
				return new ProfileAdd();
			return window;
		}

		/// <summary>Closes the level and every window on the screen, and opens the main menu.</summary>
		public static void ReturnToMainMenu()
		{
			ControlManager screen = GameEngineApp.Instance.ControlManager;
			foreach( Control control in screen.Controls )
				control.SetShouldDetach();
			EntitySystemWorld.Instance.MapDestroy();
			screen.Controls.Add( new HOMainMenuWindow() );
		}

		void AddWindowButton( string name, Func<Control> create )
		{
			( (Button)window.Controls[ name ] ).Click += delegate( Button sender )
			{
				Controls.Add( create() );
			};
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			if( base.OnKeyDown( e ) )
				return true;

			if( e.Key == EKeys.Escape )
			{
				Controls.Add( new HOConfirmExitWindow() );
				return true;
			}
			return false;
		}
	}
}
