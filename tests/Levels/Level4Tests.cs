using Engine.UISystem;
using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 4: the witch asks for the snake, the poison puzzle, and the wolf's tail for the witch to the next level.</summary>
	public class Level4Tests : LevelTest
	{
		[Fact]
		public void TheWitchsSnakeThePoisonPuzzleAndTheTailEndTheLevel()
		{
			GameMap map = LoadLevel( "Level4", 40 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			HOCollected witch = Create( "Vedma_sc_0", "vedma" );
			witch.Status = 1;
			HOCollected[] snake = new HOCollected[ 7 ];
			for( int n = 0; n < snake.Length; n++ )
			{
				snake[ n ] = Create( "Zmea0" + ( n + 1 ) + "_0", "zmeya" );
				snake[ n ].Enabled = false;
			}

			//the witch asks for the snake
			witch.OnClick();
			Assert.False( witch.Enabled );
			CloseNpcDialog( "vedma2a" );
			CloseDialog( "vedma2a_me" );
			CloseNpcDialog( "vedma2b" );
			Assert.True( snake[ 0 ].Enabled );
			Assert.Contains( "j_zmei", Notes() );
			Assert.StartsWith( "7 x ", NoteText( "k41" ) );

			//its parts found, the snake comes to the inventory; a click on it opens the poison puzzle
			foreach( HOCollected part in snake )
				part.OnClick();
			Assert.True( NoteStruck( "k41" ) );
			Assert.Equal( 7, map.ProgressCurrent );
			Frames( 40 );
			Control panel = HudTests.Hud( app ).Controls[ "Panel" ];
			Click( panel.Controls[ "zmeia.png" ] );

			//the poison made, the witch can be spoken to again
			witch.Enabled = false;
			SolvePuzzle<PoisonWindow>();
			Assert.True( witch.Enabled );
			Assert.Equal( 8, map.ProgressCurrent );
			Frames( 20 );
			Assert.Null( panel.Controls[ "zmeia.png" ] );

			//the wolf's tail for the witch ends the level
			witch.Status = 5;
			witch.Enabled = true;
			map.Cursor = "hvost.png";
			witch.OnClick();
			Assert.Equal( 9, map.ProgressCurrent );
			CloseNpcDialog( "vedma6a" );
			CloseDialog( "vedma6a_me" );
			LevelFinishes();
		}
	}
}
