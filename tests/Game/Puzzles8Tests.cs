using System;
using System.Collections.Generic;
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using GameCommon;
using GameEntities;
using Game;
using Xunit;

namespace Tests.Game
{
	/// <summary>
	/// Puzzles, part 2: each opened in its level the way the level opens it, solved with a player's
	/// clicks and drags, and checked by the report that reaches the level through GameMap.
	/// </summary>
	public class Puzzles8Tests : IDisposable
	{
		GameEngineApp app;
		List<string> reports = new List<string>();

		/// <summary>Loads the level, then opens the puzzle by a screen message ("wnd:X") or a console command, and waits out its fade-in.</summary>
		T Open<T>( string level, string opener, bool easyMode = false ) where T : PuzzleTemplate
		{
			app = StartTests.StartToMainMenu();
			app.EasyMode = easyMode;
			app.SetNeedMapLoad( "Maps\\" + level + "\\Map.map" );
			StartTests.Frames( app, 3 );
			GameMap.Instance.DialogClosed += delegate( GameMap map, string name ) { reports.Add( name ); };
			if( opener.StartsWith( "wnd:" ) )
				GameMap.Instance.AddScreenMessage( opener );
			else
				EngineConsole.Instance.ExecuteString( opener );
			StartTests.Frames( app, 15 );
			T window = StartTests.Find<T>( app.ControlManager );
			Assert.NotNull( window );
			Assert.Equal( WindowStatus.WindowShown, window.Status );
			return window;
		}

		static Control Child( Control window, string path )
		{
			Control control = window.Controls[ path ];
			Assert.NotNull( control );
			return control;
		}

		void Click( Control window, string path )
		{
			StartTests.Click( app, Child( window, path ) );
		}

		/// <summary>A click where the mouse is now, or after moving it to a point.</summary>
		void ClickAt( Vec2 point )
		{
			app.DoMouseMove( point );
			app.DoMouseDown( EMouseButtons.Left );
			app.DoMouseUp( EMouseButtons.Left );
			StartTests.Frames( app, 1 );
		}

		/// <summary>Frames until the report arrives (a minute of game time at most); the window must report once.</summary>
		void AssertReport( string name )
		{
			for( int n = 0; n < 1200 && !reports.Contains( name ); n++ )
				app.DoTick( .05f );
			StartTests.Frames( app, 2 );
			Assert.Equal( new string[] { name }, reports.FindAll( delegate( string r ) { return r.StartsWith( name.Replace( "Complete", "" ) ); } ) );
		}

		public void Dispose()
		{
			if( app == null )
				return;
			app.SetNeedExit();
			app.Run();
		}

		/// <summary>A timing puzzle: start the arrow and press OK while it is on the current mark.</summary>
		void StopOnMark( Control window, string start, string ok, string finishPrefix )
		{
			Click( window, start );
			Control arrow = Child( window, "Strelka" );
			for( int n = 0; n < 1000; n++ )
			{
				Control finish = null;
				for( int i = 0; i < 5; i++ )
				{
					Control f = window.Controls[ finishPrefix + i ];
					if( f != null && f.Visible )
						finish = f;
				}
				Rect a = arrow.GetScreenRectangle();
				Rect z = finish.GetScreenRectangle();
				if( a.Left > z.Left - a.GetSize().X / 2 + .002f && a.Left < z.Right - .002f )
					break;
				app.DoTick( .01f );
			}
			Click( window, ok );
		}

		[Fact]
		public void KaminBakesThreeBuns()
		{
			Control window = Open<KaminWindow>( "Level3", "wnd:Kamin" ).Controls[ "KaminPuzzle" ];
			for( int bun = 0; bun < 3; bun++ )
				StopOnMark( window, "buttonFire", "buttonOk", "Finish" );
			AssertReport( "KaminPuzzleComplete" );
		}

		[Fact]
		public void KaminMissOffersAResetThatStartsOver()
		{
			Control window = Open<KaminWindow>( "Level3", "wnd:Kamin" ).Controls[ "KaminPuzzle" ];
			Click( window, "buttonFire" );
			Click( window, "buttonOk" );
			StartTests.Frames( app, 12 );
			Click( window, "ResetButton\\ResetButton" );
			StartTests.Frames( app, 15 );
			KaminWindow again = StartTests.Find<KaminWindow>( app.ControlManager );
			Assert.NotSame( window.Parent, again );
			window = again.Controls[ "KaminPuzzle" ];
			for( int bun = 0; bun < 3; bun++ )
				StopOnMark( window, "buttonFire", "buttonOk", "Finish" );
			AssertReport( "KaminPuzzleComplete" );
		}

		[Fact]
		public void KislorodFillsFiveBubbles()
		{
			Control window = Open<KislorodWindow>( "Level11", "KislorodPuzzle" ).Controls[ "KislorodPuzzle" ];
			for( int bubble = 0; bubble < 5; bubble++ )
				StopOnMark( window, "Start", "Ok", "Finish" );
			AssertReport( "KislorodPuzzleComplete" );
		}

		[Fact]
		public void KislorodSkipButtonOfEasyModeSolvesIt()
		{
			Control window = Open<KislorodWindow>( "Level11", "KislorodPuzzle", true ).Controls[ "KislorodPuzzle" ];
			Control skip = Child( window, "SkipButton" );
			Assert.True( skip.Visible );
			StartTests.Frames( app, 220 );
			Assert.True( skip.Enable );
			Click( window, "SkipButton" );
			AssertReport( "KislorodPuzzleComplete" );
			Assert.Equal( 1, GameMap.Instance.HelpUsed );
		}

		[Fact]
		public void KolbaSortsTheFlasks()
		{
			// Level4 opens it so; its logic answers the report by running a designer method that the
			// stand-in does not have yet, so the puzzle is played in Level1 here.
			Control window = Open<KolbaWindow>( "Level1", "KolbaPuzzle" ).Controls[ "KolbaPuzzle" ];
			List<Rect> places = new List<Rect>();
			for( int i = 0; i < 7; i++ )
				places.Add( Child( window, "Kolba" + i ).GetScreenRectangle() );
			places.Sort( delegate( Rect a, Rect b ) { return a.Left.CompareTo( b.Left ); } );
			// Left to right, each flask is picked up and put down on its place; the others slide.
			for( int i = 0; i < 7; i++ )
			{
				Control flask = Child( window, "Kolba" + i );
				if( Math.Abs( flask.GetScreenRectangle().Left - places[ i ].Left ) < .001f )
					continue;
				Click( window, "Kolba" + i );
				ClickAt( places[ i ].GetCenter() );
				StartTests.Frames( app, 6 );
				Assert.True( Math.Abs( flask.GetScreenRectangle().Left - places[ i ].Left ) < .001f );
			}
			AssertReport( "KolbaPuzzleComplete" );
		}

		[Fact]
		public void KosmonaftPartsInOrder()
		{
			Control window = Open<KosmonaftWindow>( "Level11", "KosmonaftPuzzle" ).Controls[ "KosmonaftPuzzle" ];
			for( int i = 1; i <= 6; i++ )
				Click( window, "Part" + i );
			AssertReport( "KosmonaftPuzzleComplete" );
		}

		[Fact]
		public void KosmonaftWrongPartThenResetReopensIt()
		{
			Control window = Open<KosmonaftWindow>( "Level11", "KosmonaftPuzzle" ).Controls[ "KosmonaftPuzzle" ];
			Click( window, "Part2" );
			StartTests.Frames( app, 12 );
			Assert.False( Child( window, "Info" ).Visible );
			Click( window, "ResetButton\\ResetButton" );
			StartTests.Frames( app, 15 );
			KosmonaftWindow again = StartTests.Find<KosmonaftWindow>( app.ControlManager );
			Assert.NotSame( window.Parent, again );
			Assert.Empty( reports );
			window = again.Controls[ "KosmonaftPuzzle" ];
			for( int i = 1; i <= 6; i++ )
				Click( window, "Part" + i );
			AssertReport( "KosmonaftPuzzleComplete" );
		}

		[Fact]
		public void KremFindsTheHiddenBottle()
		{
			Control window = Open<KremWindow>( "Level4", "wnd:Krem" ).Controls[ "KremPuzzle" ];
			Click( window, "HiddenKrem" );
			AssertReport( "KremPuzzleComplete" );
		}

		[Fact]
		public void LypaFindsEveryItem()
		{
			Control window = Open<LypaWindow>( "Level10", "LypaPuzzle" ).Controls[ "LypaPuzzle" ];
			foreach( string kind in new string[] { "Kimano", "Nynchaki", "Star", "Passport", "Sword" } )
			{
				for( int i = 1; i <= 3; i++ )
					Click( window, kind + "-0" + i );
				Assert.False( Child( window, "ico_" + kind ).Enable );
			}
			AssertReport( "LypaPuzzleComplete" );
		}

		[Fact]
		public void MagicRingTurnsBackToItsColours()
		{
			Control window = Open<MagicRingsWindow>( "Level1", "MagicRingsPuzzle MagicRingsOnePuzzle.gui" ).Controls[ "MagicRingsOnePuzzle" ];
			for( int turn = 0; turn < 6 && reports.Count == 0; turn++ )
			{
				Click( window, "right1" );
				StartTests.Frames( app, 25 );
			}
			AssertReport( "MagicRingsOnePuzzleComplete" );
		}

		[Fact]
		public void MozgMatchesEveryPairInTime()
		{
			Control window = Open<MozgWindow>( "Level4", "wnd:Mozg" ).Controls[ "MozgPuzzle" ];
			for( int i = 0; i < 4; i++ )
			{
				Click( window, "Pair" + i + "0" );
				Click( window, "Pair" + i + "1" );
				Assert.True( Child( window, "Poloska" + i ).Visible );
			}
			AssertReport( "MozgPuzzleComplete" );
		}

		[Fact]
		public void MemoryMismatchStartsTheRoundOver()
		{
			Control window = Open<MozgWindow>( "Level10", "MozgPuzzle MemoryPuzzle.gui" ).Controls[ "MemoryPuzzle" ];
			Click( window, "Pair00" );
			Click( window, "Pair01" );
			Click( window, "Pair10" );
			Click( window, "Pair20" );
			Assert.True( Child( window, "Time\\Error" ).Visible );
			app.DoMouseMove( window.GetScreenRectangle().GetCenter() );
			Assert.False( Child( window, "Poloska0" ).Visible );
			for( int i = 0; i < 6; i++ )
			{
				Click( window, "Pair" + i + "0" );
				Click( window, "Pair" + i + "1" );
			}
			AssertReport( "MemoryPuzzleComplete" );
		}

		[Fact]
		public void MusicPlaysTheMelodyBack()
		{
			Control window = Open<MusicWindow>( "Level12", "MusicPuzzle PianoPuzzle.gui" ).Controls[ "PianoPuzzle" ];
			Click( window, "Start" );
			Assert.True( Child( window, "Info" ).Visible );
			foreach( string note in window.Text.Split( ' ' ) )
				Click( window, note );
			AssertReport( "PianoPuzzleComplete" );
		}

		[Fact]
		public void OleniIcePathLeadsEveryDeerOut()
		{
			Control window = Open<OleniWindow>( "Level8", "wnd:OleniPuzzle" ).Controls[ "OleniPuzzle" ];
			// Each floe is swapped with the water beside it.
			foreach( string[] move in new string[][] { new string[] { "Ice4", "Water5" }, new string[] { "Ice5", "Water5" }, new string[] { "Ice6", "Water9" } } )
			{
				Click( window, move[ 0 ] );
				Click( window, move[ 1 ] );
				StartTests.Frames( app, 12 );
			}
			AssertReport( "OleniPuzzleComplete" );
		}

		[Fact]
		public void PicHorsePartsInOrder()
		{
			Control window = Open<PicHorseWindow>( "Level3", "PicHorsePuzzle" ).Controls[ "PicHorsePuzzle" ];
			for( int i = 1; i <= 8; i++ )
				Click( window, "Part" + i );
			AssertReport( "PicHorsePuzzleComplete" );
		}

		[Fact]
		public void PicHorseWrongPartThenResetStartsOver()
		{
			Control window = Open<PicHorseWindow>( "Level3", "PicHorsePuzzle" ).Controls[ "PicHorsePuzzle" ];
			Click( window, "Part1" );
			Click( window, "Part3" );
			StartTests.Frames( app, 12 );
			Click( window, "ResetButton\\ResetButton" );
			StartTests.Frames( app, 12 );
			Assert.True( Child( window, "Part1" ).Visible );
			Assert.False( Child( window, "zPart1" ).Visible );
			for( int i = 1; i <= 8; i++ )
				Click( window, "Part" + i );
			AssertReport( "PicHorsePuzzleComplete" );
		}

		[Fact]
		public void KartinaPiecesDroppedOnTheirPlaces()
		{
			Control window = Open<KartinaWindow>( "Level7", "wnd:KartinaPuzzle" ).Controls[ "KartinaPuzzle" ];
			Assert.NotNull( StartTests.Find<MolbertBGWindow>( app.ControlManager ) );
			foreach( string piece in new string[] { "Sun", "Tree", "House", "Cloud", "Bird", "Boat", "Flower", "Moon" } )
			{
				Click( window, piece + "_ico" );
				ClickAt( Child( window, piece ).GetScreenRectangle().GetCenter() );
				Assert.False( Child( window, piece + "_ico" ).Visible );
			}
			AssertReport( "KartinaPuzzleComplete" );
		}

		[Fact]
		public void KartinaClosedUnsolvedReportsOnce()
		{
			Control window = Open<KartinaWindow>( "Level7", "wnd:KartinaPuzzle" ).Controls[ "KartinaPuzzle" ];
			Click( window, "Close" );
			AssertReport( "KartinaPuzzle" );
			Assert.Null( StartTests.Find<MolbertBGWindow>( app.ControlManager ) );
		}
	}
}
