/*
 * Works the part-1 puzzles through the running game. Each test starts a level, opens a window by
 * the string a level would use, clicks, drags and waits as a player would, and then checks the
 * window's controls or the reports the level receives. SolveSlider holds the one piece of real
 * logic. It reads the solved layout from its .gui file, maps the live pieces onto it, and finds
 * the fewest clicks back by breadth-first search, so its result depends on where the pieces stand
 * when it is called. Tests that open several puzzles clear the report list between them, so each
 * check sees only the latest puzzle's reports.
 */
using System;
using System.Collections.Generic;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Xunit;

namespace Tests.Game
{
	/// <summary>
	/// Puzzles of part 1, each opened in a level as the levels open it (a console command or a
	/// "wnd:" screen message), solved with the player's clicks and drags, and the report that
	/// reaches the level logic through GameMap's DialogClosed event.
	/// </summary>
	public class Puzzles7Tests : PuzzleTest
	{
		/// <summary>
		/// Slides the pieces back to the picture of the layout (the player's shortest way, found by a
		/// breadth-first search over the arrangements): each move clicks the piece next to the gap.
		/// </summary>
		void SolveSlider( Control window, string layout, float step, float slideSeconds )
		{
			// A fresh control is made from the layout file, so the positions read from it are the
			// solved ones; names[i] and slots[i] are piece i and its home position.
			Control solved = ControlDeclarationManager.Instance.CreateControl( "Gui\\MyGUI\\" + layout );
			List<string> names = new List<string>();
			List<Vec2> slots = new List<Vec2>();
			foreach( Control c in solved.Controls )
			{
				if( c.Name.StartsWith( "Piece" ) )
				{
					names.Add( c.Name );
					slots.Add( c.Position.Value );
				}
			}
			// A state: for each slot, the index of the piece on it; the gap is PieceHelper.
			Func<int[], string> key = delegate( int[] s ) { return string.Join( ",", Array.ConvertAll( s, x => x.ToString() ) ); };
			int[] start = new int[ slots.Count ];
			for( int n = 0; n < names.Count; n++ )
				start[ slots.FindIndex( v => ( v - window.Controls[ names[ n ] ].Position.Value ).Length() < 1 ) ] = n;
			// PieceHelper stands for the gap, so moving a piece means swapping it with
			// PieceHelper.
			int gap = names.IndexOf( "PieceHelper" );
			// The goal has piece i on slot i for every i; with three slots its key is "0,1,2".
			string goal = key( System.Linq.Enumerable.ToArray( System.Linq.Enumerable.Range( 0, slots.Count ) ) );
			// Maps each state key seen to its parent key and to the piece clicked to reach it. The
			// start has a null parent, which ends the walk back.
			Dictionary<string, KeyValuePair<string, int>> from = new Dictionary<string, KeyValuePair<string, int>>();
			Queue<int[]> queue = new Queue<int[]>();
			from[ key( start ) ] = new KeyValuePair<string, int>( null, -1 );
			queue.Enqueue( start );
			// Breadth-first: states leave the queue in order of their click count from the start,
			// so the goal's first recorded path is a shortest one, and the search stops there.
			while( queue.Count > 0 && !from.ContainsKey( goal ) )
			{
				int[] s = queue.Dequeue();
				int g = Array.IndexOf( s, gap );
				for( int n = 0; n < slots.Count; n++ )
				{
					// Only slots one step (within 1 unit) from the gap can move into it. With
					// slots at X 0, 40 and 80 and step 40, a gap at 40 has both others as
					// neighbours, but a gap at 0 has only the one at 40.
					if( Math.Abs( ( slots[ n ] - slots[ g ] ).Length() - step ) > 1 )
						continue;
					int[] t = (int[])s.Clone();
					// The neighbour's piece moves to the gap's slot and the gap takes its place;
					// the moved piece, s[ n ], is what the player clicks.
					t[ g ] = s[ n ];
					t[ n ] = gap;
					if( !from.ContainsKey( key( t ) ) )
					{
						from[ key( t ) ] = new KeyValuePair<string, int>( key( s ), s[ n ] );
						queue.Enqueue( t );
					}
				}
			}
			List<int> moves = new List<int>();
			// Walking from the goal back to the start and inserting at the front gives the clicks
			// in playing order.
			for( string k = goal; from[ k ].Key != null; k = from[ k ].Key )
				moves.Insert( 0, from[ k ].Value );
			// Already in place (a shuffle back to the start): one piece out and back.
			if( moves.Count == 0 )
			{
				int g = Array.IndexOf( start, gap );
				// Any slot one step from the gap will do; its piece is clicked twice.
				int n = slots.FindIndex( v => Math.Abs( ( v - slots[ g ] ).Length() - step ) < 1 );
				moves.Add( start[ n ] );
				moves.Add( start[ n ] );
			}
			foreach( int piece in moves )
			{
				Click( window, names[ piece ] );
				// Each click waits out the slide plus .1 s, so the next click finds the pieces at
				// rest.
				Wait( slideSeconds + .1f );
			}
		}

		[Fact]
		public void NasosPipesJoinedFromStartToFinish()
		{
			StartLevel();
			Control window = Open( "wnd:NasosPuzzle", "NasosPuzzle" );
			SolveSlider( window, "NasosPuzzle.gui", 40, .5f );
			// Once the pipes join, the finish pipe's control must be enabled, checked before the
			// report.
			Assert.True( window.Controls[ "PiecFinish1" ].Enable );
			AssertReports( "NasosPuzzleComplete" );
		}

		[Fact]
		public void TrubaPipesReportTrubaPuzzle()
		{
			StartLevel();
			Control window = Open( "wnd:TrubaPuzzle", "TrubaPuzzle" );
			SolveSlider( window, "TrybaPuzzle.gui", 40, .5f );
			AssertReports( "TrubaPuzzleComplete" );
		}

		[Fact]
		public void ElPathThroughEveryNode()
		{
			StartLevel();
			Control window = Open( "ElPuzzle El-3.gui", "El-3" );
			// button4 starts hidden; clicking 2 then 3 must show the bridge between them.
			Assert.False( window.Controls[ "button4" ].Visible );
			Click( window, "button2" );
			Click( window, "button3" );
			Assert.True( window.Controls[ "bridge_2_3" ].Visible );
			Click( window, "button4" );
			AssertReports( "El-3Complete" );
		}

		[Fact]
		public void ElStuckPathOffersResetWhichReportsReset()
		{
			StartLevel();
			Control window = Open( "ElPuzzle MikroshemaPuzzle.gui", "MikroshemaPuzzle" );
			// Going from 3 to 2 gets the path stuck. A second later the reset is offered, and its
			// inner button sends Reset as the only report.
			Click( window, "button3" );
			Click( window, "button2" );
			Wait( 1 );
			Assert.True( window.Controls[ "ResetButton" ].Visible );
			Click( window, "ResetButton\\ResetButton" );
			Wait( .5f );
			Assert.Equal( new string[] { "MikroshemaPuzzleReset" }, reports.ToArray() );
		}

		[Fact]
		public void ChemodanLocksFoundByTrialInOrder()
		{
			StartLevel();
			Control window = Open( "wnd:Chemodan", "ChemodanPuzzle" );
			List<string> opened = new List<string>();
			// The lock order is found by trial. Candidates are tried from zamok1 upward, skipping
			// open ones, and each success restarts the scan from zamok1.
			while( opened.Count < 7 )
			{
				for( int n = 1; n <= 7; n++ )
				{
					string name = "zamok" + n;
					if( opened.Contains( name ) )
						continue;
					Click( window, name );
					if( window.Controls[ name + "\\open" ].Visible )
					{
						opened.Add( name );
						break;
					}
					// A wrong lock closes them all again: open the ones found, in order.
					foreach( string found in opened )
					{
						Assert.False( window.Controls[ found + "\\open" ].Visible );
						// Clicking the found locks in the order found opens them again, so the
						// next candidate is tried with the known prefix open.
						Click( window, found );
					}
				}
			}
			AssertReports( "ChemodanPuzzleComplete" );
		}

		/// <summary>
		/// Each of the three shards dropped on its own mark must show the mark and hide the shard.
		/// </summary>
		void SolveShards( Control window )
		{
			for( int n = 1; n <= 3; n++ )
			{
				Drag( window, "Oskolok" + n, "zOskolok" + n );
				Assert.True( window.Controls[ "zOskolok" + n ].Visible );
				Assert.False( window.Controls[ "Oskolok" + n ].Visible );
			}
		}

		[Fact]
		public void DoorShardsDraggedOntoTheirMarks()
		{
			StartLevel();
			Control window = Open( "DoorPuzzle ListokPuzzle.gui", "ListokPuzzle" );
			// Dropped away from its mark, a shard stays loose.
			Drag( window, "Oskolok1", "zOskolok3" );
			Assert.False( window.Controls[ "zOskolok1" ].Visible );
			SolveShards( window );
			AssertReports( "ListokPuzzleComplete" );
		}

		[Fact]
		public void ParusAndSnegovikShards()
		{
			StartLevel();
			SolveShards( Open( "wnd:Parus2", "Parus2Puzzle" ) );
			AssertReports( "Parus2PuzzleComplete" );
			// Cleared so that the snowman's report is checked alone.
			reports.Clear();
			SolveShards( Open( "wnd:SnegovikPuzzle", "SnegovikPuzzle" ) );
			AssertReports( "SnegovikPuzzleComplete" );
		}

		[Fact]
		public void BalistaPartsInOrderAfterAWrongOne()
		{
			StartLevel();
			Control window = Open( "BalistaPuzzle", "BalistaPuzzle" );
			Click( window, "Part1" );
			Wait( .6f );
			// Part3 right after Part1 is out of order: Error shows and Part1 comes back, so the
			// run below starts again from Part1.
			Click( window, "Part3" );
			Wait( 1 );
			Assert.True( window.Controls[ "Error" ].Visible );
			Assert.True( window.Controls[ "Part1" ].Visible );
			// Parts 1 to 6 in order, each given .6 s, must each show their zPart place.
			for( int n = 1; n <= 6; n++ )
			{
				Click( window, "Part" + n );
				Wait( .6f );
				Assert.True( window.Controls[ "zPart" + n ].Visible );
			}
			AssertReports( "BalistaPuzzleComplete" );
		}

		[Fact]
		public void ConverterButtonsShowEveryImage()
		{
			StartLevel();
			Control window = Open( "ConverterPuzzle ConverterPinguinPuzzle.gui", "PinguinPuzzle" );
			// Both buttons, with .6 s between them, must complete the puzzle.
			Click( window, "Button1" );
			Wait( .6f );
			Click( window, "Button2" );
			AssertReports( "PinguinPuzzleComplete" );
		}

		void CreateDancers()
		{
			// Two HOCollected entities under these names are made before the dancer window opens.
			foreach( string name in new string[] { "Dancer_Src", "Dancer_Dest" } )
			{
				HOCollected dancer = (HOCollected)Entities.Instance.Create( "HOCollected", Map.Instance );
				dancer.Name = name;
				dancer.PostCreate();
			}
		}

		[Fact]
		public void DancerCopiedForAMinute()
		{
			StartLevel();
			CreateDancers();
			Control window = Open( "DancerPuzzle RobotPuzzle.gui", "RobotPuzzle" );
			// The move buttons are disabled before Start.
			Assert.False( window.Controls[ "Button1" ].Enable );
			Click( window, "Start" );
			Click( window, "Button3" );
			// The move of Button3 must reach the destination dancer as TextUserData Pa3.
			Assert.Equal( "Pa3", ( (HOCollected)Entities.Instance.GetByName( "Dancer_Dest" ) ).TextUserData );
			// The source dancer's logic checks each copy and answers right or wrong.
			GameMap.Instance.AddScreenMessage( "wnd:dpRight" );
			// The counter reads 30 after thirty seconds, and completion is reported after another
			// thirty. In the next test it reads 59 one second after Start, so it counts down.
			Wait( 30 );
			Assert.Equal( "30", window.Controls[ "Time\\Counter" ].Text );
			Wait( 30 );
			AssertReports( "RobotPuzzleComplete" );
		}

		[Fact]
		public void DancerWrongMoveEndsTheAttemptAndStartRetries()
		{
			StartLevel();
			CreateDancers();
			Control window = Open( "DancerPuzzle RobotPuzzle.gui", "RobotPuzzle" );
			Click( window, "Start" );
			Wait( 5 );
			// A wrong answer ends the attempt at once: Error shows, the counter reads 00 and the
			// buttons stay disabled until Start.
			GameMap.Instance.AddScreenMessage( "wnd:dpWrong" );
			Wait( 1 );
			Assert.True( window.Controls[ "Error" ].Visible );
			Assert.Equal( "00", window.Controls[ "Time\\Counter" ].Text );
			Assert.False( window.Controls[ "Button1" ].Enable );
			Click( window, "Start" );
			Wait( 1 );
			Assert.True( window.Controls[ "Button1" ].Enable );
			// Start gives a new attempt, and the counter reads 59 after one second.
			Assert.Equal( "59", window.Controls[ "Time\\Counter" ].Text );
			Click( window, "Close" );
			AssertReports( "RobotPuzzle" );
		}

		[Fact]
		public void DinamitRemovedInTheOrderTheyAreFreed()
		{
			StartLevel();
			Control window = Open( "DinamitPuzzle DinamitPuzzle.gui", "DinamitPuzzle" );
			// Bad1 to Bad4 in this order must each come free and disappear within .6 s.
			foreach( string name in new string[] { "Bad1", "Bad2", "Bad3", "Bad4" } )
			{
				Click( window, name );
				Wait( .6f );
				Assert.False( window.Controls[ name ].Visible );
			}
			AssertReports( "DinamitPuzzleComplete" );
		}

		[Fact]
		public void DinamitStillFixedExplodesAndResetReopens()
		{
			StartLevel();
			Control window = Open( "DinamitPuzzle DinamitPuzzle.gui", "DinamitPuzzle" );
			// Bad3 taken first, while others still hold it, brings the reset offer, and Bad1 then
			// stays in place.
			Click( window, "Bad3" );
			Wait( .6f );
			Assert.True( window.Controls[ "ResetButton" ].Visible );
			Click( window, "Bad1" );
			Wait( .6f );
			Assert.True( window.Controls[ "Bad1" ].Visible );
			Click( window, "ResetButton\\ResetButton" );
			// The reset reopens the puzzle as a new window, so it is looked up again. It must be
			// back at the start, and no report may be sent.
			window = Opened( "DinamitPuzzle" );
			Assert.True( window.Controls[ "Bad1" ].Enable );
			Assert.False( window.Controls[ "ResetButton" ].Visible );
			Assert.Empty( reports );
		}

		[Fact]
		public void FifteenSlidBackFromEveryOpener()
		{
			StartLevel();
			string[][] openers = new string[][] {
				new string[] { "wnd:FifteensPuzzle", "FifteenPuzzle.gui" },
				new string[] { "FifteenPuzzle FifteenProvodkaPuzzle.gui", "FifteenProvodkaPuzzle.gui" },
				new string[] { "wnd:FifteensUFOPuzzle", "FifteenUFOPuzzle.gui" },
				new string[] { "wnd:SapfirSunduk", "SapfirSundukPuzzle.gui" } };
			// Each opener opens a window with root FifteenPuzzle and the same report but lays out
			// its own .gui; the pieces are 80 apart and slide in .25 s.
			foreach( string[] opener in openers )
			{
				reports.Clear();
				SolveSlider( Open( opener[ 0 ], "FifteenPuzzle" ), opener[ 1 ], 80, .25f );
				AssertReports( "FifteenPuzzleComplete" );
			}
		}

		[Fact]
		public void FreskaPartsTurnedUpright()
		{
			StartLevel();
			Control window = Open( "FreskaPuzzle ProvodaPuzzle.gui", "ProvodaPuzzle" );
			List<Control> turns = new List<Control>();
			for( int n = 1; n <= 4; n++ )
			{
				Control part = window.Controls[ "Part" + n ];
				// The turns each part needs come from its angle in UserData, in steps of 90 up to
				// a multiple of 360. An angle of 90 needs 3 clicks (180, 270, 360), 270 needs 1,
				// and 0 needs none.
				for( float angle = (float)part.UserData; angle % 360 != 0; angle += 90 )
					turns.Add( part );
			}
			if( turns.Count == 0 )
				turns.AddRange( new Control[] { window.Controls[ "Part1" ], window.Controls[ "Part1" ], window.Controls[ "Part1" ], window.Controls[ "Part1" ] } );
			foreach( Control part in turns )
			{
				Click( part );
				// Half a second per click lets each turn end before the next.
				Wait( .5f );
			}
			AssertReports( "ProvodaPuzzleComplete" );
		}

		void Pair( Control window, int geisha, int samurai )
		{
			Click( window, "Geisha" + geisha );
			Click( window, "Samurai" + samurai );
			// A geisha must be disabled once paired, whether the pair was right or wrong.
			Assert.False( window.Controls[ "Geisha" + geisha ].Enable );
		}

		[Fact]
		public void GirlEachGeishaToHerSamurai()
		{
			StartLevel();
			Control window = Open( "GirlPuzzle", "GirlPuzzle" );
			// While carried, a geisha stays under the cursor.
			Click( window, "Geisha1" );
			// Screen coordinates run from 0 to 1 here, so (.5, .5) is the middle; one frame later
			// the carried geisha's centre must be there within .001.
			app.DoMouseMove( new Vec2( .5f, .5f ) );
			Frames( 1 );
			Assert.True( ( window.Controls[ "Geisha1" ].GetScreenRectangle().GetCenter() - new Vec2( .5f, .5f ) ).Length() < .001f );
			Click( window, "Samurai1" );
			Pair( window, 2, 2 );
			Pair( window, 3, 3 );
			Assert.False( window.Controls[ "Error" ].Visible );
			AssertReports( "GirlPuzzleComplete" );
		}

		[Fact]
		public void GirlWrongPairsOfferResetWhichReportsReset()
		{
			StartLevel();
			Control window = Open( "GirlPuzzle", "GirlPuzzle" );
			// Two wrong pairs are made before the last one. Error shows after a second, and its
			// reset reports Reset.
			Pair( window, 1, 2 );
			Pair( window, 2, 1 );
			Pair( window, 3, 3 );
			Wait( 1 );
			Assert.True( window.Controls[ "Error" ].Visible );
			Click( window, "Error\\ResetButton" );
			Wait( .5f );
			Assert.Equal( new string[] { "GirlPuzzleReset" }, reports.ToArray() );
		}

		[Fact]
		public void GoldCoinsClickedAway()
		{
			StartLevel();
			Control window = Open( "GoldCoinsPuzzle", "GoldCoinsPuzzle" );
			for( int n = 1; n <= 4; n++ )
			{
				Click( window, "Bad" + n );
				Wait( .6f );
			}
			AssertReports( "GoldCoinsPuzzleComplete" );
		}

		[Fact]
		public void EasyModeSkipButtonSolvesAndClosedUnsolvedReportsThePlainName()
		{
			StartLevel( "Level1", true );
			Control window = Open( "GoldCoinsPuzzle", "GoldCoinsPuzzle" );
			Assert.True( window.Controls[ "SkipButton" ].Visible );
			// The skip shows at once but stays disabled. After 10.5 s it can be clicked, solves
			// the puzzle and counts one use in HelpUsed.
			Assert.False( window.Controls[ "SkipButton" ].Enable );
			Wait( 10.5f );
			Click( window, "SkipButton" );
			AssertReports( "GoldCoinsPuzzleComplete" );
			Assert.Equal( 1, GameMap.Instance.HelpUsed );
			reports.Clear();
			window = Open( "wnd:Chemodan", "ChemodanPuzzle" );
			Click( window, "Close" );
			AssertReports( "ChemodanPuzzle" );
		}
	}
}
