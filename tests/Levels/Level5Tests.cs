using Engine.UISystem;
using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 5: the king's potion, the pieces of the flying saucer, its fifteen puzzle, and the king's farewell to the next level.</summary>
	public class Level5Tests : LevelTest
	{
		[Fact]
		public void TheKingTheSaucerPiecesAndTheFifteenPuzzleLeadToTheNextLevel()
		{
			GameMap map = LoadLevel( "Level5", 20 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			Frames( 40 );
			Control panel = HudTests.Hud( app ).Controls[ "Panel" ];
			Assert.NotNull( panel.Controls[ "zelie.png" ] );
			HOCollected king = Create( "King_0", "KingDialogLogic" );
			HOCollected saucer = Create( "l5UFO_0", "ufo" );
			HOCollected[] pieces = new HOCollected[ 8 ];
			for( int n = 0; n < pieces.Length; n++ )
			{
				pieces[ n ] = Create( "l5ufo-0" + ( n + 1 ) + "_0", "ufoSplinter" );
				pieces[ n ].Enabled = false;
			}

			//the king takes the potion and asks for the saucer to be mended
			king.OnClick();
			CloseDialog( "king1a_me" );
			Assert.Null( panel.Controls[ "zelie.png" ] );
			CloseNpcDialog( "king1b" );
			CloseDialog( "king1b_me" );
			CloseNpcDialog( "king1c" );
			Assert.Equal( 1, map.ProgressCurrent );
			Assert.True( pieces[ 0 ].Enabled );
			Assert.StartsWith( "8 x ", NoteText( "a5" ) );

			//the pieces found come to the inventory; held on the saucer they open its puzzle
			foreach( HOCollected piece in pieces )
				piece.OnClick();
			Assert.True( NoteStruck( "a5" ) );
			Frames( 40 );
			Click( panel.Controls[ "oblomki.png" ] );
			Assert.True( map.IsCursor( "oblomki.png" ) );
			saucer.OnClick();
			int progress = map.ProgressCurrent;
			king.Enabled = false;
			SolvePuzzle<FifteenWindow>();
			Assert.True( king.Enabled );
			Assert.True( NoteStruck( "a0" ) );
			Assert.Equal( progress + 1, map.ProgressCurrent );

			//the king's farewell ends the level
			king.Status = 6;
			king.OnClick();
			CloseNpcDialog( "king7a" );
			CloseDialog( "king7a_me" );
			CloseNpcDialog( "king7b" );
			LevelFinishes();
		}
	}
}
