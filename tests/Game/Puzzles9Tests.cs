/*
 * Drives each puzzle window the way a player would. A test opens the window with Open, acts on its
 * named controls with clicks, drags and mouse moves, and lets game time pass with Frames or Wait.
 * It then checks the puzzle names collected in reports. Several loops poll puzzle.Status and stop
 * once the window is no longer shown. Tests that open more than one puzzle clear reports after
 * each one, so every AssertReports sees only that puzzle's report. The helpers at the end read the
 * noughts-and-crosses board back from its buttons and choose the player's move.
 */
using System;
using Engine.MathEx;
using Engine.UISystem;
using Game;
using Xunit;

namespace Tests.Game
{
	/// <summary>
	/// Puzzles of part 3, each opened in a level as the levels open it (a console command or a
	/// "wnd:" screen message), solved with the player's clicks and drags, and the report that
	/// reaches the level logic through GameMap's DialogClosed event.
	/// </summary>
	public class Puzzles9Tests : PuzzleTest
	{
		public Puzzles9Tests()
		{
			// Every test begins in a freshly started level;
			// PoisonClosedReportsPlainThenEasyModeSkipSolves starts another one on top of it with
			// its own arguments.
			StartLevel();
		}

		/// <summary>Presses on a control, moves the mouse by an offset (screen units) and lets go.</summary>
		void DragBy( Control control, Vec2 offset )
		{
			// The press point is the control's centre and the release point is that centre plus
			// offset, so the two differ by exactly offset.
			Drag( control, Centre( control ) + offset );
		}

		/// <summary>
		/// Horizontal position of a named child of window, used to follow moving pieces frame by
		/// frame.
		/// </summary>
		float X( Control window, string name )
		{
			return window.Controls[ name ].Position.Value.X;
		}

		[Fact]
		public void PoisonSevenHitsOnTheMark()
		{
			Control window = Open( "PoisonPuzzle", "PoisonPuzzle" );
			// Each of the seven rounds starts the moving Strelka, waits for it, presses Ok and
			// expects Zmeia plus the round number to become visible.
			for( int hit = 0; hit < 7; hit++ )
			{
				Click( window, "Start" );
				Control target = window.Controls[ "FinishTarget" ];
				// At most 200 frames per round. The band runs from the target's X to X plus 80% of
				// its width: a target at 100, 50 wide, gives 100 to 140.
				for( int n = 0; n < 200; n++ )
				{
					float x = X( window, "Strelka" );
					if( x >= target.Position.Value.X && x <= target.Position.Value.X + target.Size.Value.X * .8f )
						break;
					Frames( 1 );
				}
				Click( window, "Ok" );
				Assert.True( window.Controls[ "Zmeia" + hit ].Visible );
			}
			AssertReports( "PoisonPuzzleComplete" );
		}

		[Fact]
		public void PoisonClosedReportsPlainThenEasyModeSkipSolves()
		{
			// Restarts in Level1 with true as the second argument; this run is the one where
			// SkipButton is visible.
			StartLevel( "Level1", true );
			Control window = Open( "PoisonPuzzle", "PoisonPuzzle" );
			// Closing without solving reports only the plain name, and it is seen after the
			// one-second wait.
			Click( window, "Close" );
			Wait( 1 );
			Assert.Equal( new string[] { "PoisonPuzzle" }, reports.ToArray() );
			reports.Clear();

			window = Open( "PoisonPuzzle", "PoisonPuzzle" );
			Assert.True( window.Controls[ "SkipButton" ].Visible );
			// The skip button shows but is disabled at first. After 10.5 seconds it takes a click,
			// and that click counts as solving.
			Assert.False( window.Controls[ "SkipButton" ].Enable );
			Wait( 10.5f );
			Click( window, "SkipButton" );
			AssertReports( "PoisonPuzzleComplete" );
		}

		[Fact]
		public void PyramidIconsOpenedAndDroppedOnTheirPlaces()
		{
			Control window = Open( "PyramidPuzzle", "PyramidPuzzle" );
			// Five rounds. Each opens block i, waits for it, and picks up icon i. Moving the mouse
			// onto place i must centre the icon there to within 0.001, and the click on the place
			// hides the icon.
			for( int i = 1; i <= 5; i++ )
			{
				Click( window, "Block" + i );
				Wait( .6f );
				Click( window, "Icon" + i );
				app.DoMouseMove( Centre( window.Controls[ "Place" + i ] ) );
				Assert.True( ( Centre( window.Controls[ "Icon" + i ] ) - Centre( window.Controls[ "Place" + i ] ) ).Length() < .001f );
				Click( window, "Place" + i );
				Assert.False( window.Controls[ "Icon" + i ].Visible );
			}
			AssertReports( "PyramidPuzzleComplete" );
		}

		[Fact]
		public void RobotCodeDigitsDraggedOntoTheirPlaces()
		{
			Control window = Open( "RobotCodePuzzle", "RobotCodePuzzle" );
			// Dropping digit 2 on slot 1 is wrong, so it must come back exactly to home before the
			// correct drags.
			Vec2 home = window.Controls[ "Number2" ].Position.Value;
			Drag( window, "Number2", "zNumber1" );
			Assert.Equal( home, window.Controls[ "Number2" ].Position.Value );
			for( int i = 1; i <= 4; i++ )
			{
				Drag( window, "Number" + i, "zNumber" + i );
				// A digit dropped on its own slot is left disabled.
				Assert.False( window.Controls[ "Number" + i ].Enable );
			}
			AssertReports( "RobotCodePuzzleComplete" );
		}

		/// <summary>
		/// Pairs in drag order: each even entry is the gear picked up, and the entry after it is
		/// the control it is dropped on.
		/// </summary>
		static readonly string[] sawGears = { "sh4", "shr13", "sh8", "shr15", "sh5", "shr22", "sh7", "shr24", "sh6", "shr33", "sh3", "shr34", "sh1", "shr42", "sh2", "shr45" };

		[Fact]
		public void SawGearsEveryRowOfDifferentGears()
		{
			Control window = Open( "wnd:SawGears", "SawGearsPuzzle" );
			for( int n = 0; n < sawGears.Length; n += 2 )
				Drag( window, sawGears[ n ], sawGears[ n + 1 ] );
			AssertReports( "SawGearsPuzzleComplete" );
		}

		[Fact]
		public void SawGearsRowsWithEqualGearsSendTheirGearsBack()
		{
			Control window = Open( "wnd:SawGears", "SawGearsPuzzle" );
			Vec2 home = Centre( window.Controls[ "sh5" ] );
			// Cloning keeps the shared sawGears intact. Swapping sh4 and sh5 between the first and
			// third pairs must show Error, send sh5 back to its start and report nothing.
			string[] wrong = (string[])sawGears.Clone();
			wrong[ 0 ] = "sh5";
			wrong[ 4 ] = "sh4";
			for( int n = 0; n < wrong.Length; n += 2 )
				Drag( window, wrong[ n ], wrong[ n + 1 ] );
			Assert.True( window.Controls[ "Error" ].Visible );
			Assert.True( ( Centre( window.Controls[ "sh5" ] ) - home ).Length() < .001f );
			Assert.Empty( reports );
			// Only the first four pairs are dragged again; the test expects the other gears to
			// have stayed where they were dropped.
			for( int n = 0; n < 8; n += 2 )
				Drag( window, sawGears[ n ], sawGears[ n + 1 ] );
			AssertReports( "SawGearsPuzzleComplete" );
		}

		[Fact]
		public void SeifRingsTurnedUntilEveryGemIsHome()
		{
			Control window = Open( "SeifPuzzle", "SeifPuzzle" );
			// The player turns the right ring round and then the left one a step, until it opens.
			for( int n = 0; n < 20 && puzzle.Status == WindowStatus.WindowShown; n++ )
			{
				// n % 5 == 4 picks strelka1 at n = 4, 9, 14 and 19, and strelka2 otherwise. At
				// most 20 clicks.
				Click( window, n % 5 == 4 ? "strelka1" : "strelka2" );
				Wait( .6f );
			}
			AssertReports( "SeifPuzzleComplete" );
		}

		[Fact]
		public void ShesterniGearsSlidIntoOneTurningChain()
		{
			// One gear-chain window serves five puzzles, each opened by its own "wnd:" message and
			// reporting under its own name.
			foreach( string name in new string[] { "ShturvalPuzzle", "DvigatelPuzzle", "PushkaPuzzle", "TelegaPuzzle", "HolodilnikPuzzle" } )
			{
				Control window = Open( "wnd:" + name, name );
				Assert.False( window.Controls[ "PiecFinish1" ].Enable );
				// The gap is in the chain's row: the gear below it slides up.
				Vec2 below = window.Controls[ "PieceHelper" ].Position.Value + new Vec2( 0, 36 );
				foreach( Control piece in window.Controls )
				{
					// Positions are compared with ==, so only a piece exactly 36 units below
					// PieceHelper is clicked.
					if( piece.Name.StartsWith( "Piece" ) && piece.Position.Value == below )
					{
						Click( piece );
						break;
					}
				}
				Wait( .6f );
				// After the slide, the finishing piece becomes enabled and the puzzle reports.
				Assert.True( window.Controls[ "PiecFinish1" ].Enable );
				AssertReports( name + "Complete" );
				reports.Clear();
			}
		}

		[Fact]
		public void SkafandrTheRightSuit()
		{
			Control window = Open( "SkafandrPuzzle", "SkafandrPuzzle" );
			// Skafandr7 is the right suit, so one click solves it.
			Click( window, "Skafandr7" );
			AssertReports( "SkafandrPuzzleComplete" );
		}

		[Fact]
		public void SkafandrWrongSuitThenResetStartsOver()
		{
			Control window = Open( "SkafandrPuzzle", "SkafandrPuzzle" );
			Click( window, "Skafandr3" );
			Wait( .6f );
			Assert.True( window.Controls[ "ResetButton" ].Visible );
			// The click goes to the child ResetButton inside ResetButton, reached by the backslash
			// path.
			Click( window, "ResetButton\\ResetButton" );
			Control first = window;
			// Reset puts up a new window instance, so the test fetches it again with Opened and
			// checks that it differs from the first.
			window = Opened( "SkafandrPuzzle" );
			Assert.NotSame( first, window );
			Assert.False( window.Controls[ "ResetButton" ].Visible );
			Click( window, "Skafandr7" );
			AssertReports( "SkafandrPuzzleComplete" );
		}

		[Fact]
		public void VesiWeightsBalancedOnTheScales()
		{
			Control window = Open( "wnd:Vesi", "VesiPuzzle" );
			Control seif = window.Controls[ "seif" ];
			Rect zone = seif.GetScreenRectangle();
			// The weight's corner goes on the left pan's part of the safe, or on the right pan's.
			Vec2 left = new Vec2( zone.Left + zone.GetSize().X * .4f, zone.Top + zone.GetSize().Y * .5f );
			// Both points sit halfway down the safe, at 40% and 80% of its width: a safe at x 100
			// and 200 wide gives 180 and 260.
			Vec2 right = new Vec2( zone.Left + zone.GetSize().X * .8f, zone.Top + zone.GetSize().Y * .5f );
			// g1, g3 and g7 go to the left point, and g2, g4 and g5 to the right, in this order.
			foreach( string name in new string[] { "g1", "g2", "g3", "g4", "g7", "g5" } )
			{
				Control weight = window.Controls[ name ];
				bool toLeft = name == "g1" || name == "g3" || name == "g7";
				// The offset is measured from the weight's screen position, its corner, so the
				// corner lands on the chosen point.
				DragBy( weight, ( toLeft ? left : right ) - weight.GetScreenPosition() );
				// The dropped weight must stay above the safe's bottom edge; one second passes
				// before the next weight.
				Assert.True( weight.GetScreenPosition().Y < zone.Bottom );
				Wait( 1 );
			}
			AssertReports( "VesiPuzzleComplete" );
		}

		[Fact]
		public void VolkTrapCageDroppedOnTheWolf()
		{
			Control window = Open( "wnd:VolkTrap", "VolkTrapPuzzle" );
			Click( window, "Start" );
			// Runs up to 400 frames, until Kletka's X is within 10 of Volk's. Ok is then pressed,
			// and three seconds pass before the report is checked.
			for( int n = 0; n < 400 && Math.Abs( X( window, "Kletka" ) - X( window, "Volk" ) ) >= 10; n++ )
				Frames( 1 );
			Click( window, "Ok" );
			Wait( 3 );
			AssertReports( "VolkTrapPuzzleComplete" );
		}

		/// <summary>
		/// The eight lines through cells 0–8, where cell is row*3 + column: three rows, three
		/// columns and two diagonals.
		/// </summary>
		static readonly int[][] xoLines = {
			new int[] { 0, 1, 2 }, new int[] { 3, 4, 5 }, new int[] { 6, 7, 8 }, new int[] { 0, 3, 6 },
			new int[] { 1, 4, 7 }, new int[] { 2, 5, 8 }, new int[] { 0, 4, 8 }, new int[] { 2, 4, 6 } };

		/// <summary>The player's move: a winning cell, else one that blocks O, else the centre, else the first free.</summary>
		static int XOMove( char[] board )
		{
			// X is searched first, so a winning move is chosen over a block.
			foreach( char who in new char[] { 'X', 'O' } )
			{
				foreach( int[] line in xoLines )
				{
					// mine counts who's marks in the line and free keeps its last empty cell. For
					// X, X and empty on cells 0, 1, 2, mine is 2 and free is 2, so the move is 2.
					int mine = 0, free = -1;
					foreach( int cell in line )
					{
						if( board[ cell ] == who )
							mine++;
						else if( board[ cell ] == ' ' )
							free = cell;
					}
					if( mine == 2 && free >= 0 )
						return free;
				}
			}
			// With no such line the move is the centre 4, else the first empty cell. Callers ask
			// only while an empty cell remains.
			return board[ 4 ] == ' ' ? 4 : Array.IndexOf( board, ' ' );
		}

		[Fact]
		public void XOWonAgainstTheRandomNoughts()
		{
			// O plays at random: a lost or drawn game closes unsolved and the level shows it again.
			for( int game = 0; game < 10 && !reports.Contains( "XOPuzzleComplete" ); game++ )
			{
				Control window = Open( "wnd:XOPuzzle", "XOPuzzle" );
				// A game ends when the window closes, the board fills, or a Line_ control shows.
				while( puzzle.Status == WindowStatus.WindowShown && Array.IndexOf( Board( window ), ' ' ) >= 0 && !Lined( window ) )
				{
					int cell = XOMove( Board( window ) );
					// Cell maps to button_XO_{column}_{row}, so cell 5 gives button_XO_2_1.
					Click( window, "button_XO_" + cell % 3 + "_" + cell / 3 );
				}
				// Three seconds pass before the next game is opened.
				Wait( 3 );
			}
			// The win must be the last report, and every earlier one the plain unsolved name.
			Assert.Equal( "XOPuzzleComplete", reports[ reports.Count - 1 ] );
			Assert.All( reports.GetRange( 0, reports.Count - 1 ), r => Assert.Equal( "XOPuzzle", r ) );
		}

		[Fact]
		public void XOCrossClickedAgainGivesNoughtsNoMove()
		{
			Control window = Open( "wnd:XOPuzzle", "XOPuzzle" );
			Click( window, "button_XO_1_1" );
			// A second click on the same crossed cell must leave only one O on the board.
			Click( window, "button_XO_1_1" );
			Assert.Single( Array.FindAll( Board( window ), c => c == 'O' ) );
		}

		static char[] Board( Control window )
		{
			char[] board = new char[ 9 ];
			for( int cell = 0; cell < 9; cell++ )
			{
				Button button = (Button)window.Controls[ "button_XO_" + cell % 3 + "_" + cell / 3 ];
				// Active means X; a button that is neither active nor enabled means O; anything
				// else is empty.
				board[ cell ] = button.Active ? 'X' : !button.Enable ? 'O' : ' ';
			}
			return board;
		}

		static bool Lined( Control window )
		{
			foreach( Control c in window.Controls )
			{
				// Any visible control whose name starts with Line_ means a line is complete.
				if( c.Name.StartsWith( "Line_" ) && c.Visible )
					return true;
			}
			return false;
		}

		[Fact]
		public void ZamokRingsStoppedOnTheirMarks()
		{
			// The same ring lock is opened three ways: the Zamok message, and the ZamokPuzzle
			// command with two .gui files. Each reports under its second name.
			string[][] openers = { new string[] { "wnd:Zamok", "ZamokPuzzle" }, new string[] { "ZamokPuzzle BenzobakPuzzle.gui", "BenzobakPuzzle" },
				new string[] { "ZamokPuzzle KeyKosmoletPuzzle.gui", "KeyKosmoletPuzzle" } };
			// Target angle of each ring in degrees, compared with the ring's absolute angle.
			float[] marks = { 135, 173, 135, 295, 350 };
			foreach( string[] opener in openers )
			{
				Control window = Open( opener[ 0 ], opener[ 1 ] );
				// The player watches the rings: each turns from 0 at its own speed, the outer first.
				float[] angles = new float[ 5 ], speeds = new float[ 5 ];
				float modifier = 1;
				// Speeds alternate in sign and shrink by 5% per ring: 80, -76, 72, -68, 64.
				for( int i = 0; i < 5; i++, modifier -= .05f )
					speeds[ i ] = ( i & 1 ) == 1 ? -80 * modifier : 80 * modifier;
				int locked = 0;
				// One 0.05 s frame of the model. Only rings from locked on turn, and an angle past
				// ±360 is pulled back by 360. Ring 0 gains 4 degrees a frame.
				Action frame = delegate()
				{
					for( int i = locked; i < 5; i++ )
					{
						angles[ i ] += speeds[ i ] * .05f;
						if( Math.Abs( angles[ i ] ) > 360 )
							angles[ i ] -= Math.Sign( angles[ i ] ) * 360;
					}
				};
				Click( window, "start" );
				// The model advances once together with the start click.
				frame();
				for( ; locked < 5; locked++ )
				{
					// Waits until the ring is within 6 degrees of its mark. Ring 0 reaches 132
					// after 33 steps, 3 short of 135, and stops there.
					while( Math.Abs( Math.Abs( angles[ locked ] ) - marks[ locked ] ) > 6 )
					{
						Frames( 1 );
						frame();
					}
					Assert.False( window.Controls[ "Error" ].Visible );
					// Clicking ok stops this ring. locked then rises, so frame no longer turns it,
					// and the model steps once for the click.
					ClickAt( Centre( window.Controls[ "ok" ] ) );
					frame();
				}
				AssertReports( opener[ 1 ] + "Complete" );
				reports.Clear();
			}
		}
	}
}
