/*
 * Runs a choice puzzle among the Skafandr controls. Clicking Skafandr7 completes it, while any
 * other choice hides the Info text and shows and enables the ResetButton. Reset marks the window
 * to detach and posts the "wnd:SkafandrPuzzle" screen message through GameMap.
 */
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Engine.Renderer;

namespace Game
{
	/// <summary>
	/// Окно диалога для Номера скафандра.
	/// </summary>
	public class SkafandrWindow : PuzzleTemplate
	{
		public SkafandrWindow()
		{
			resourceName = "Gui\\MyGUI\\SkafandrPuzzle.gui";
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			foreach( Control c in Controls[Name].Controls )
			{
				if( c.Name.StartsWith( "Skafandr" ) )
				{
					c.MouseDown += delegate( Control sender, EMouseButtons button )
					{
						Vec2 mpp = EngineApp.Instance.MousePosition;
						// Counts only a left click inside an enabled control's rectangle.
						if( sender.GetScreenRectangle().IsContainsPoint( mpp ) && button == EMouseButtons.Left && sender.Enable )
						{
							if( sender.Name == "Skafandr7" )
							{
								PuzzleComplete( 0.5f );
							}
							else
							{
								HideControl( "SkafandrPuzzle\\Info" );
								ShowControl( "SkafandrPuzzle\\ResetButton" );
								Controls[Name + "\\" + "ResetButton"].Enable = true;
							}
						}
					};
				}
			}
		}

		protected override void Reset()
		{
			base.Reset();
			SetShouldDetach();
			GameMap.Instance.AddScreenMessage( "wnd:SkafandrPuzzle" );
		}

		protected bool TestForComplite()
		{
			// Always returns false, because completion comes only from the Skafandr7 click.
			return false;
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
		}
	}
}
