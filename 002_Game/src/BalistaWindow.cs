/*
 * Runs a sequence puzzle in which six pieces named Part1 to Part6 must be clicked in numeric
 * order. Each correct click hides the piece and shows its zPart counterpart. A wrong click shows
 * the error, and Reset restores every piece and the counter to the start.
 */
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// Окно диалога для Балисты.
	/// </summary>
	public class BalistaWindow : PuzzleTemplate
	{
		/// <summary>
		/// Number of the next piece expected. It runs from 1 up to 7 once all six pieces are taken.
		/// </summary>
		int currentPiece = 1;

		public BalistaWindow()
		{
			resourceName = "Gui\\MyGUI\\BalistaPuzzle.gui";
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			Reset();
			foreach( Control c in Controls["BalistaPuzzle"].Controls )
			{
				if( c.Name.StartsWith( "Part" ) )
				{
					c.MouseDown += delegate( Control sender, EMouseButtons button )
					{
						Vec2 mpp = EngineApp.Instance.MousePosition;
						Rect screenRect = sender.GetScreenRectangle();
						// A click counts only for the left button, inside the piece's rectangle,
						// on an enabled piece that also passes PixelCollisionDetect.
						if( sender.GetScreenRectangle().IsContainsPoint( mpp ) && PixelCollisionDetect( sender ) && button == EMouseButtons.Left && sender.Enable )
						{
							HideControl( "BalistaPuzzle\\Error" );
							string corName = sender.Name;
							corName = corName.Replace( "Part", "" );
							// "Part4" gives 4. If currentPiece is 3, the order is wrong and
							// everything is reset.
							int place = int.Parse( corName );
							if( place == currentPiece )
							{
								HideControl( sender );
								sender.Enable = false;
								string nicePart = "BalistaPuzzle\\z" + sender.Name;
								ShowControl( Controls[nicePart] );
								currentPiece++;
								TestForComplite();
							}
							else
							{
								ShowControl( "BalistaPuzzle\\Error" );
								Reset();
							}
						}
					};
				}
			}
		}

		protected override void Reset()
		{
			base.Reset();
			for( int i = 1; i <= 6; i++ )
			{
				Controls["BalistaPuzzle\\zPart" + i].Visible = false;
				Controls["BalistaPuzzle\\Part" + i].Visible = true;
				Controls["BalistaPuzzle\\Part" + i].Enable = true;
				SetAlpha( Controls["BalistaPuzzle\\Part" + i], 1 );
			}
			currentPiece = 1;
		}

		protected bool TestForComplite()
		{
			// Becomes true right after Part6 is taken, when currentPiece reaches 7.
			if( currentPiece > 6 )
			{
				PuzzleComplete( 1.5f );
				return true;
			}
			else
				return false;
		}
	}
}
