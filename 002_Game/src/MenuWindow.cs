using System;
using Engine;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// The debug menu that the cheat key F1 opens over the level; Escape closes it.
	/// </summary>
	public class MenuWindow : Control
	{
		protected override void OnAttach()
		{
			base.OnAttach();

			MouseCover = true;
			Control window = ControlDeclarationManager.Instance.CreateControl( "Gui\\MenuWindow.gui" );
			if( window != null )
				Controls.Add( window );
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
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
