/*
 * Runs a drag-and-drop puzzle in which Number controls must be dropped onto their matching zNumber
 * targets. A mouse-down picks up one enabled number, and OnRenderUI keeps it centred under the
 * cursor every frame. The left mouse-up calls TestForPlacement before letting go. A correct drop
 * snaps the number onto its target and disables it, and the puzzle completes once no Number
 * control remains enabled.
 */
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Engine.Renderer;

namespace Game
{
	/// <summary>
	/// Окно диалога для кода робота.
	/// </summary>
	public class RobotCodeWindow : PuzzleTemplate
	{
		private Control attachedItem = null;
		/// <summary>
		/// Position the carried number had when it was picked up, used to send it back after a
		/// missed drop.
		/// </summary>
		private Control.ScaleValue memPos;

		public RobotCodeWindow()
		{
			resourceName = "Gui\\MyGUI\\RobotCodePuzzle.gui";
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			foreach(Control c in Controls[Name].Controls)
			{
				if( c.Name.StartsWith( "Number" ) )
				{
					c.MouseDown += delegate( Control sender, EMouseButtons button )
					{
						// Checking attachedItem == null allows only one number to be carried at a
						// time. Disabled numbers are already placed.
						if( MouseLeftClickTest( sender, button ) && attachedItem == null && sender.Enable )
						{
							attachedItem = sender;
							Controls[Name].Controls.BringToFront( attachedItem );
							attachedItem.TopMost = true;
							memPos = attachedItem.Position;
						}
					};
				}
			}
		}

		protected void TestForPlacement()
		{
			if( attachedItem != null )
			{
				string ghostName = "z" + attachedItem.Name;
				string checkedName = "c" + attachedItem.Name;
				Control ghost = Controls[Name + "\\" + ghostName];
				Control checkedAll = Controls[Name + "\\" + checkedName];
				Control helper = Controls[Name + "\\" + "Helper"];
				GameEngineApp.Instance.ControlManager.GetScreenSize();
				Control.ScaleValue picPos = attachedItem.Position;
				Vec2 place = picPos.Value;
				// The helper is moved to the target's position minus half its own size, so its
				// rectangle is centred on that point. The drop succeeds when the number's top-left
				// position falls inside that rectangle.
				if( helper != null && ghost != null )
				{
					helper.Position = ghost.Position;
					Control.ScaleValue posTmp = helper.Position;
					Control.ScaleValue sizeTmp = helper.Size;
					posTmp.Type = Control.ScaleType.Texture;
					posTmp.Value -= sizeTmp.Value * 0.5f;
					helper.Position = posTmp;

					if( helper.GetScreenRectangle().IsContainsPoint( place ) )
					{
						attachedItem.Position = ghost.Position;
						attachedItem.Enable = false;
						attachedItem.TopMost = false;
						// Completion is checked after this number has been disabled, so the last
						// correct drop finishes the puzzle.
						if( TestForComplite() )
							PuzzleComplete();
						// The matching cNumber control is set to full white colour to mark this
						// number as placed.
						if( checkedAll != null )
							checkedAll.ColorMultiplier = new ColorValue( 1, 1, 1 );
					}
					else
					{
						attachedItem.Position = memPos;
					}
				}
			}
		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			base.OnRenderUI( renderer );
			if( attachedItem != null )
			{
				Vec2 pos = attachedItem.GetScreenPosition();
				Vec2 size = attachedItem.GetScreenSize();
				Vec2 mpp = EngineApp.Instance.MousePosition;
				Control.ScaleValue piecePos = new Control.ScaleValue();
				// Offsetting by half the size puts the cursor at the centre of the number.
				piecePos.Value = mpp - ( size * 0.5f );
				piecePos.Type = Control.ScaleType.HorzByScreenVertByScreen;
				attachedItem.Position = piecePos;
			}
		}

		protected override bool OnMouseUp( EMouseButtons button )
		{
			switch( button )
			{
			case EMouseButtons.Left:
				if( attachedItem != null )
				{
					TestForPlacement();
					attachedItem.TopMost = false;
					// The number is released only after the placement check, because
					// TestForPlacement reads attachedItem.
					attachedItem = null;
				}
				break;

			case EMouseButtons.Right:
				break;
			}
			return base.OnMouseUp( button );
		}

		protected bool TestForComplite()
		{
			bool isAllPlaced = true;
			foreach( Control c in Controls[Name].Controls )
			{
				if( c.Name.StartsWith( "Number" ) )
				{
					if( c.Enable )
						isAllPlaced = false;
				}
			}
			return isAllPlaced;
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
		}
	}
}
