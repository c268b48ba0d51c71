/*
 * Plays the level puzzles through their windows: a level is started, the puzzle opened with the
 * command its level uses, and clicks are sent to named controls in the order that solves it. Open
 * returns the puzzle's inner control, named by its second argument, whose Parent is the puzzle
 * window itself. Success is checked through the reports the puzzle sends to the level, collected
 * in reports. Failure paths are checked through the reset buttons, which either start the same
 * window over or replace it with a new one.
 */
using System;
using System.Collections.Generic;
using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Game;
using Xunit;

namespace Tests.Game
{
	/// <summary>
	/// Puzzles, part 2: each opened in its level the way the level opens it, solved with a player's
	/// clicks and drags, and checked by the report that reaches the level through GameMap.
	/// </summary>
	public class Puzzles8Tests : PuzzleTest
	{
		/// <summary>A timing puzzle: start the arrow and press OK while it is on the current mark.</summary>
		void StopOnMark( Control window, string start, string ok, string finishPrefix )
		{
			// The arrow starts moving only after the start button, and then moves with game time.
			Click( window, start );
			Control arrow = Child( window, "Strelka" );
			// At most 1000 ticks of 0.01 seconds, ten seconds of game time, are tried; if the
			// arrow never lands, OK is pressed anyway and the report check then fails.
			for( int n = 0; n < 1000; n++ )
			{
				Control finish = null;
				// The current mark is the last visible one of Finish0 to Finish4, so a later mark
				// wins when several show.
				for( int i = 0; i < 5; i++ )
				{
					Control f = window.Controls[ finishPrefix + i ];
					if( f != null && f.Visible )
						finish = f;
				}
				Rect a = arrow.GetScreenRectangle();
				Rect z = finish.GetScreenRectangle();
				// The arrow counts as on the mark when its centre has passed the mark's left edge
				// and its left edge is still short of the mark's right edge, each by 0.002; an
				// arrow 0.04 wide and a mark from 0.50 to 0.56 accept a left edge between 0.482
				// and 0.558.
				if( a.Left > z.Left - a.GetSize().X / 2 + .002f && a.Left < z.Right - .002f )
					break;
				// Ticked directly instead of by whole frames, so the arrow moves in small steps
				// and does not skip a narrow mark.
				app.DoTick( .01f );
			}
			Click( window, ok );
		}

		[Fact]
		public void KaminBakesThreeBuns()
		{
			StartLevel( "Level3" );
			Control window = Open<KaminWindow>( "wnd:Kamin", "KaminPuzzle" );
			for( int bun = 0; bun < 3; bun++ )
				StopOnMark( window, "buttonFire", "buttonOk", "Finish" );
			AssertReportOnce( "KaminPuzzleComplete" );
		}

		[Fact]
		public void KaminMissOffersAResetThatStartsOver()
		{
			StartLevel( "Level3" );
			Control window = Open<KaminWindow>( "wnd:Kamin", "KaminPuzzle" );
			Click( window, "buttonFire" );
			// OK right after Fire, before the arrow reaches a mark, is a miss.
			Click( window, "buttonOk" );
			Frames( 12 );
			Click( window, "ResetButton\\ResetButton" );
			Frames( 15 );
			KaminWindow again = Find<KaminWindow>();
			// The reset builds a new Kamin window, so the old control's Parent is not the window
			// found now, and play continues in the new one.
			Assert.NotSame( window.Parent, again );
			window = again.Controls[ "KaminPuzzle" ];
			for( int bun = 0; bun < 3; bun++ )
				StopOnMark( window, "buttonFire", "buttonOk", "Finish" );
			AssertReportOnce( "KaminPuzzleComplete" );
		}

		[Fact]
		public void KislorodFillsFiveBubbles()
		{
			StartLevel( "Level11" );
			Control window = Open<KislorodWindow>( "KislorodPuzzle", "KislorodPuzzle" );
			for( int bubble = 0; bubble < 5; bubble++ )
				StopOnMark( window, "Start", "Ok", "Finish" );
			AssertReportOnce( "KislorodPuzzleComplete" );
		}

		[Fact]
		public void KislorodSkipButtonOfEasyModeSolvesIt()
		{
			// The second argument starts the level in easy mode, where the skip button shows at
			// once but is enabled only 220 frames later; skipping solves the puzzle and counts as
			// one help used.
			StartLevel( "Level11", true );
			Control window = Open<KislorodWindow>( "KislorodPuzzle", "KislorodPuzzle" );
			Control skip = Child( window, "SkipButton" );
			Assert.True( skip.Visible );
			Frames( 220 );
			Assert.True( skip.Enable );
			Click( window, "SkipButton" );
			AssertReportOnce( "KislorodPuzzleComplete" );
			Assert.Equal( 1, GameMap.Instance.HelpUsed );
		}

		[Fact]
		public void KolbaSortsTheFlasks()
		{
			// Level4 opens it so; its logic answers the report by running a designer method that the
			// stand-in does not have yet, so the puzzle is played in Level1 here.
			StartLevel( "Level1" );
			Control window = Open<KolbaWindow>( "KolbaPuzzle", "KolbaPuzzle" );
			// The seven flask positions, sorted left to right, are the places: Kolba0 must end at
			// the leftmost, Kolba6 at the rightmost.
			List<Rect> places = new List<Rect>();
			for( int i = 0; i < 7; i++ )
				places.Add( Child( window, "Kolba" + i ).GetScreenRectangle() );
			places.Sort( delegate( Rect a, Rect b ) { return a.Left.CompareTo( b.Left ); } );
			// Left to right, each flask is picked up and put down on its place; the others slide.
			for( int i = 0; i < 7; i++ )
			{
				Control flask = Child( window, "Kolba" + i );
				// A flask already at its place, within 0.001, is not moved.
				if( Math.Abs( flask.GetScreenRectangle().Left - places[ i ].Left ) < .001f )
					continue;
				Click( window, "Kolba" + i );
				// Picked up with one click and put down with a click on the centre of its place;
				// six frames let the others slide.
				ClickAt( places[ i ].GetCenter() );
				Frames( 6 );
				Assert.True( Math.Abs( flask.GetScreenRectangle().Left - places[ i ].Left ) < .001f );
			}
			AssertReportOnce( "KolbaPuzzleComplete" );
		}

		[Fact]
		public void KosmonaftPartsInOrder()
		{
			StartLevel( "Level11" );
			Control window = Open<KosmonaftWindow>( "KosmonaftPuzzle", "KosmonaftPuzzle" );
			for( int i = 1; i <= 6; i++ )
				Click( window, "Part" + i );
			AssertReportOnce( "KosmonaftPuzzleComplete" );
		}

		[Fact]
		public void KosmonaftWrongPartThenResetReopensIt()
		{
			StartLevel( "Level11" );
			Control window = Open<KosmonaftWindow>( "KosmonaftPuzzle", "KosmonaftPuzzle" );
			// Part2 before Part1 is wrong: Info stays hidden and no report is sent; the reset then
			// builds a new window.
			Click( window, "Part2" );
			Frames( 12 );
			Assert.False( Child( window, "Info" ).Visible );
			Click( window, "ResetButton\\ResetButton" );
			Frames( 15 );
			KosmonaftWindow again = Find<KosmonaftWindow>();
			Assert.NotSame( window.Parent, again );
			Assert.Empty( reports );
			window = again.Controls[ "KosmonaftPuzzle" ];
			for( int i = 1; i <= 6; i++ )
				Click( window, "Part" + i );
			AssertReportOnce( "KosmonaftPuzzleComplete" );
		}

		[Fact]
		public void KremFindsTheHiddenBottle()
		{
			StartLevel( "Level4" );
			Control window = Open<KremWindow>( "wnd:Krem", "KremPuzzle" );
			Click( window, "HiddenKrem" );
			AssertReportOnce( "KremPuzzleComplete" );
		}

		[Fact]
		public void LypaFindsEveryItem()
		{
			StartLevel( "Level10" );
			Control window = Open<LypaWindow>( "LypaPuzzle", "LypaPuzzle" );
			foreach( string kind in new string[] { "Kimano", "Nynchaki", "Star", "Passport", "Sword" } )
			{
				// Three items of each kind, numbered -01 to -03; once all three are found, that
				// kind's icon is disabled.
				for( int i = 1; i <= 3; i++ )
					Click( window, kind + "-0" + i );
				Assert.False( Child( window, "ico_" + kind ).Enable );
			}
			AssertReportOnce( "LypaPuzzleComplete" );
		}

		[Fact]
		public void MagicRingTurnsBackToItsColours()
		{
			StartLevel( "Level1" );
			Control window = Open<MagicRingsWindow>( "MagicRingsPuzzle MagicRingsOnePuzzle.gui", "MagicRingsOnePuzzle" );
			// Up to six turns, each given 25 frames to finish, stopping as soon as a report
			// arrives; exactly one report is expected.
			for( int turn = 0; turn < 6 && reports.Count == 0; turn++ )
			{
				Click( window, "right1" );
				Frames( 25 );
			}
			AssertReportOnce( "MagicRingsOnePuzzleComplete" );
		}

		[Fact]
		public void MozgMatchesEveryPairInTime()
		{
			StartLevel( "Level4" );
			Control window = Open<MozgWindow>( "wnd:Mozg", "MozgPuzzle" );
			for( int i = 0; i < 4; i++ )
			{
				// Clicking both cards of a pair matches it and shows its Poloska strip.
				Click( window, "Pair" + i + "0" );
				Click( window, "Pair" + i + "1" );
				Assert.True( Child( window, "Poloska" + i ).Visible );
			}
			AssertReportOnce( "MozgPuzzleComplete" );
		}

		[Fact]
		public void MemoryMismatchStartsTheRoundOver()
		{
			StartLevel( "Level10" );
			Control window = Open<MozgWindow>( "MozgPuzzle MemoryPuzzle.gui", "MemoryPuzzle" );
			Click( window, "Pair00" );
			Click( window, "Pair01" );
			Click( window, "Pair10" );
			// Pair00 and Pair01 match, then Pair10 with Pair20 is a mismatch that shows the error.
			Click( window, "Pair20" );
			Assert.True( Child( window, "Time\\Error" ).Visible );
			// Moving the mouse after the error starts the round over: even the pair matched before
			// is hidden again, so all six pairs are then played.
			app.DoMouseMove( Centre( window ) );
			Assert.False( Child( window, "Poloska0" ).Visible );
			for( int i = 0; i < 6; i++ )
			{
				Click( window, "Pair" + i + "0" );
				Click( window, "Pair" + i + "1" );
			}
			AssertReportOnce( "MemoryPuzzleComplete" );
		}

		[Fact]
		public void MusicPlaysTheMelodyBack()
		{
			StartLevel( "Level12" );
			Control window = Open<MusicWindow>( "MusicPuzzle PianoPuzzle.gui", "PianoPuzzle" );
			Click( window, "Start" );
			Assert.True( Child( window, "Info" ).Visible );
			// After Start the melody is in the window's Text as note names separated by spaces,
			// played back in the same order.
			foreach( string note in window.Text.Split( ' ' ) )
				Click( window, note );
			AssertReportOnce( "PianoPuzzleComplete" );
		}

		[Fact]
		public void MusicWrongNoteEndsTheTry()
		{
			StartLevel( "Level12" );
			Control window = Open<MusicWindow>( "MusicPuzzle PianoPuzzle.gui", "PianoPuzzle" );
			Click( window, "Start" );
			string[] melody = window.Text.Split( ' ' );
			// The first click is a note other than the melody's first, so the try fails and
			// replaying the whole melody after it sends no report; the reset button shows instead.
			Click( window, melody[ 0 ] == "Note1" ? "Note2" : "Note1" );
			foreach( string note in melody )
				Click( window, note );
			Wait( 3 );
			Assert.Empty( reports );
			Assert.True( Child( window, "ResetButton" ).Visible );
		}

		[Fact]
		public void OleniIcePathLeadsEveryDeerOut()
		{
			StartLevel( "Level8" );
			Control window = Open<OleniWindow>( "wnd:OleniPuzzle", "OleniPuzzle" );
			// Each floe is swapped with the water beside it.
			foreach( string[] move in new string[][] { new string[] { "Ice4", "Water5" }, new string[] { "Ice5", "Water5" }, new string[] { "Ice6", "Water9" } } )
			{
				// Each pair is a floe and the water it swaps with; twelve frames let the swap
				// finish before the next.
				Click( window, move[ 0 ] );
				Click( window, move[ 1 ] );
				Frames( 12 );
			}
			AssertReportOnce( "OleniPuzzleComplete" );
		}

		[Fact]
		public void PicHorsePartsInOrder()
		{
			StartLevel( "Level3" );
			Control window = Open<PicHorseWindow>( "PicHorsePuzzle", "PicHorsePuzzle" );
			for( int i = 1; i <= 8; i++ )
				Click( window, "Part" + i );
			AssertReportOnce( "PicHorsePuzzleComplete" );
		}

		[Fact]
		public void PicHorseWrongPartThenResetStartsOver()
		{
			StartLevel( "Level3" );
			Control window = Open<PicHorseWindow>( "PicHorsePuzzle", "PicHorsePuzzle" );
			Click( window, "Part1" );
			// Part3 after Part1 is out of order; the reset works in the same window and shows
			// Part1 again with zPart1 hidden.
			Click( window, "Part3" );
			Frames( 12 );
			Click( window, "ResetButton\\ResetButton" );
			Frames( 12 );
			Assert.True( Child( window, "Part1" ).Visible );
			Assert.False( Child( window, "zPart1" ).Visible );
			for( int i = 1; i <= 8; i++ )
				Click( window, "Part" + i );
			AssertReportOnce( "PicHorsePuzzleComplete" );
		}

		[Fact]
		public void KartinaPiecesDroppedOnTheirPlaces()
		{
			StartLevel( "Level7" );
			Control window = Open<KartinaWindow>( "wnd:KartinaPuzzle", "KartinaPuzzle" );
			// A MolbertBGWindow opens alongside the puzzle window and must close with it, as the
			// next test checks.
			Assert.NotNull( Find<MolbertBGWindow>() );
			foreach( string piece in new string[] { "Sun", "Tree", "House", "Cloud", "Bird", "Boat", "Flower", "Moon" } )
			{
				// Each piece is taken from its _ico icon and dropped on the centre of the control
				// of the same name; the icon then hides.
				Click( window, piece + "_ico" );
				ClickAt( Centre( Child( window, piece ) ) );
				Assert.False( Child( window, piece + "_ico" ).Visible );
			}
			AssertReportOnce( "KartinaPuzzleComplete" );
		}

		[Fact]
		public void KartinaClosedUnsolvedReportsOnce()
		{
			StartLevel( "Level7" );
			Control window = Open<KartinaWindow>( "wnd:KartinaPuzzle", "KartinaPuzzle" );
			// Closing unsolved sends the plain puzzle name as its report, exactly once, rather
			// than the Complete one.
			Click( window, "Close" );
			AssertReportOnce( "KartinaPuzzle" );
			Assert.Null( Find<MolbertBGWindow>() );
		}
	}
}
