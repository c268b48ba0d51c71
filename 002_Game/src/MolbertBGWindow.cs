/*
 * Shows the easel background window and closes it together with the MolbertPuzzle and
 * KartinaPuzzle windows. Closing by button or by Escape goes through ClickClose. ClickClose fades
 * out and disables each of those sibling puzzles found under the parent, then does the same for
 * this window.
 */
using Engine;
using Engine.Utils;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.EntitySystem;
using GameEntities;
using Engine.FileSystem;
using GameCommon;
using Engine.MathEx;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// Окно диалога для Молберта.
	/// </summary>
	public class MolbertBGWindow : PuzzleTemplate
	{
		public MolbertBGWindow()
		{
			resourceName = "Gui\\MyGUI\\MolbertBG.gui";
		}

		public MolbertBGWindow( string a_name )
		{
			resourceName = a_name;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			m_extraPos = m_origPos;
			MoveWindow(0);
			Button closeBtn = (Button)window.Controls["Close"];
			if( closeBtn != null )
				closeBtn.Click += ClickClose;
		}

		protected override void ClickClose( object sender )
		{
			// The sibling lookups use as, so a missing or non-puzzle control is simply skipped.
			PuzzleTemplate puzzle = Parent.Controls["MolbertPuzzle"] as PuzzleTemplate;
			if( puzzle != null )
			{
				puzzle.Status = WindowStatus.WindowFadeOff;
				puzzle.enabled = false;
			}

			puzzle = Parent.Controls["KartinaPuzzle"] as PuzzleTemplate;
			if( puzzle != null )
			{
				puzzle.Status = WindowStatus.WindowFadeOff;
				puzzle.enabled = false;
			}

			m_status = WindowStatus.WindowFadeOff;
			this.enabled = false;
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			// Escape is handled here and is never passed to the base handler.
			if( e.Key == EKeys.Escape )
			{
				ClickClose( null );
				return true;
			}

			if( base.OnKeyDown( e ) )
				return true;

			return false;
		}
	}	
}
