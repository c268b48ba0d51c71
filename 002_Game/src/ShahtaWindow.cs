using System;
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using GameCommon;
using GameEntities;

namespace Game
{
	/// <summary>
	/// Mine puzzle, opened when a "shahta" toggled scene is switched in: every "Bad" rock clicked
	/// on an opaque pixel is hidden, and when none is left the mine is done: it fades out, and the
	/// fade reports Name + "Complete" ("ShahtaPuzzleComplete") and toggles the scene back, as
	/// ToggleExitWindow does with the plain Name on Exit.
	/// </summary>
	// Follows GoldCoinsWindow (click away every "Bad" item), on ToggleExitWindow.
	public class ShahtaWindow : ToggleExitWindow
	{
		bool complited = false;

		public ShahtaWindow( ToggleSceneManager toggler )
			: base( toggler )
		{
			resourceName = @"Gui\MyGUI\ShahtaPuzzle.gui";
			// HiddenObjectGameWindow lets scene clicks through while a window whose name contains
			// "shahta" is open; the name holds before the layout gives the real one.
			Name = "ShahtaPuzzle";
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			foreach( Control control in window.Controls )
			{
				if( control.Name.StartsWith( "Bad" ) )
				{
					control.MouseDown += delegate( Control sender, EMouseButtons button )
					{
						Vec2 mouse = EngineApp.Instance.MousePosition;
						if( !complited && GetScreenRectangle().IsContainsPoint( mouse ) && button == EMouseButtons.Left && PixelCollisionDetect( sender ) )
						{
							sender.Visible = false;
							TestForComplite();
						}
					};
				}
			}
		}

		protected bool TestForComplite()
		{
			foreach( Control control in window.Controls )
			{
				if( control.Name.StartsWith( "Bad" ) && control.Visible )
					return false;
			}

			complited = true;
			// The close report at the end of the fade sends Name: "ShahtaPuzzleComplete".
			Name += "Complete";
			m_status = WindowStatus.WindowFadeOff;
			return true;
		}
	}
}
