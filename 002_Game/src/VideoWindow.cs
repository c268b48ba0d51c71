using System;
using Engine;
using Engine.MathEx;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// Shows the closing layout of the game (its video) over the level; a click or a key after
	/// it closes the level and returns to the main menu.
	/// </summary>
	public class VideoWindow : Control
	{
		string resourceName;

		public VideoWindow( string a_resourceName )
		{
			resourceName = a_resourceName;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			TopMost = true;
			MouseCover = true;
			BackColor = new ColorValue( 0, 0, 0, 1 );
			Control window = ControlDeclarationManager.Instance.CreateControl( "Gui\\MyGUI\\" + resourceName );
			if( window != null )
				Controls.Add( window );
			MouseDown += delegate( Control sender, EMouseButtons button ) { Close(); };
		}

		void Close()
		{
			SetShouldDetach();
			HOMainMenuWindow.ReturnToMainMenu();
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			if( base.OnKeyDown( e ) )
				return true;

			Close();
			return true;
		}
	}
}
