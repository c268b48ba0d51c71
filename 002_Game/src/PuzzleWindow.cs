/*
 * A drag-and-drop jigsaw whose pieces are the "Oskolok" controls of the "Puzzle" panel. A left
 * press on an enabled piece makes it attachedItem, and each render centres it on the mouse. On
 * left release, TestForPlacement reads the piece's target from its Text and moves "Puzzle\\Helper"
 * onto that target. If the piece lies inside the helper, it snaps there and is greyed and
 * disabled. When no piece stays enabled, the window detaches and reports "PuzzleComplete"; Close,
 * Escape and C report Name instead.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.UISystem;
using Engine.MathEx;
using Engine.Utils;
using GameCommon;
using GameEntities;

namespace Game
{
	public class PuzzleWindow : Control
	{
		/// <summary>
		/// The piece being dragged, or null. Presses are ignored while it is set, so only one piece
		/// is held at a time.
		/// </summary>
		Control attachedItem = null;
		string resourceName = "Gui\\MyGUI\\Puzzle.gui";

		protected override void OnAttach()
		{
			base.OnAttach();

			Control window = ControlDeclarationManager.Instance.CreateControl( resourceName );
			Controls.Add( window );
			TopMost = true;
			MouseCover = true;

			( ( Button )window.Controls[ "Close" ] ).Click += new Button.ClickDelegate( MyButton_Click );

			foreach( Control control in Controls["Puzzle"].Controls ) 
			{
				if( control.Name.StartsWith("Oskolok") ) 
				{
					control.MouseDown += delegate( Control sender, EMouseButtons button )
					{
						Vec2 relMouseCoord = EngineApp.Instance.MousePosition;
						if( GetScreenRectangle().IsContainsPoint( relMouseCoord )
							&& ( button == EMouseButtons.Left )
							&& ( attachedItem == null ) )
						{
							if( sender.Enable == true )
							{
								attachedItem = sender;
								Controls["Puzzle"].Controls.BringToFront( attachedItem );
								attachedItem.TopMost = true;
							}
						}
					};
				}
			}
		}

		protected override void OnRenderUI( GuiRenderer renderer ) 
		{
			base.OnRenderUI( renderer );
			if( attachedItem != null ) 
			{
				 Vec2 ItemScreenPosition = attachedItem.GetScreenPosition();
			     Vec2 ItemScreenSize = attachedItem.GetScreenSize();
				 Vec2 MouseCoord = EngineApp.Instance.MousePosition;
				 
				 Control.ScaleValue updatedPosition = new Control.ScaleValue();
				 // Centres the piece under the cursor: a piece 0.1 wide with mouse X 0.5 gets X
				 // 0.45.
				 updatedPosition.Value = MouseCoord - ItemScreenSize * 0.5f;
				 updatedPosition.Type = Control.ScaleType.Relative;
				 attachedItem.Position = updatedPosition;
			}
		}

		protected bool TestForComplite()
		{
			bool complited = true;
			foreach( Control control in Controls["Puzzle"].Controls ) 
			{
				if( control.Name.StartsWith("Oskolok") )
				{
					if( control.Enable == true )
					{
						complited = false;
					}
				}

			}
			return complited;
		}

		protected void TestForPlacement()
		{
			if( attachedItem != null )
			{
				// Text must split on spaces into exactly two integers, such as "320 240". Any
				// other shape skips placement, and the piece stays where it was released.
				string itemPosition = attachedItem.Text;
				string[] itemPositionSrtings = itemPosition.Split(' ');
				if( itemPositionSrtings.Length == 2 )
				{
					Vec2  Target;
					Target.X = int.Parse( itemPositionSrtings[0] );
					Target.Y = int.Parse( itemPositionSrtings[1] );

					Vec2 TargetScreenPosition = GameEngineApp.Instance.ControlManager.GetScreenSize();

					Control.ScaleValue ItemRelativePosition = attachedItem.Position;
					Vec2 ItemRelativeTargetPosition = ItemRelativePosition.Value;

					Control parent = Controls["Puzzle\\Helper"];
					if( parent != null )
					{
						Control.ScaleValue puzzleRelativePosition = parent.Position;
						Control.ScaleValue puzzleRelativeSize = parent.Size;
						puzzleRelativePosition.Type = Control.ScaleType.Real;
						// Centres the helper on the target: with target (320, 240) and size (40,
						// 40) its position becomes (300, 220), making it the drop zone.
						puzzleRelativePosition.Value = Target - puzzleRelativeSize.Value * 0.5f;
						parent.Position = puzzleRelativePosition;

						// Compares the piece's stored position value, which the drag sets to its
						// top-left corner, against the helper's screen rectangle.
						if( parent.GetScreenRectangle().IsContainsPoint( ItemRelativeTargetPosition ) )
						{
							ItemRelativePosition.Type = Control.ScaleType.Real;
							ItemRelativePosition.Value = Target;
							attachedItem.Position = ItemRelativePosition;

							attachedItem.ColorMultiplier = new ColorValue( 0.75f, 0.75f, 0.75f );
							// A disabled piece can't be picked up again and counts as placed in
							// TestForComplite.
							attachedItem.Enable = false;

							if( TestForComplite() )
							{
								SetShouldDetach();
								GameMap.Instance.OnDialogClosed( "PuzzleComplete" );
							}
						}
					}
				}
			}
		}

		protected override bool OnMouseUp( EMouseButtons button )
		{
			switch( button )
			{
				case EMouseButtons.Left:
					{
						if( attachedItem != null )
						{
							TestForPlacement();
							attachedItem.TopMost = false;

							// Cleared whether or not the piece snapped, so a missed drop leaves
							// the piece where it was released.
							attachedItem = null;
						}
					}
					break;

				case EMouseButtons.Right:
					break;
			}
			return base.OnMouseUp( button );
		}

		void MyButton_Click( Object sender )
		{   
			SetShouldDetach();
			GameMap.Instance.OnDialogClosed( Name );

		}


		protected override bool OnKeyDown( KeyEvent e )
		{
			if( base.OnKeyDown( e ) )
				return true;

			if( e.Key == EKeys.Escape )
			{
				SetShouldDetach();
				GameMap.Instance.OnDialogClosed( Name );
				return true;
			}

			if( e.Key == EKeys.C )
			{
				SetShouldDetach();
				GameMap.Instance.OnDialogClosed( Name );
				return true;
			}

			return false;
		}
	}

}
