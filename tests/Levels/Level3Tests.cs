using GameEntities;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 3: the talk with the king, the horse puzzle for the knight, and the king's last word to the next level.</summary>
	public class Level3Tests : LevelTest
	{
		[Fact]
		public void TheKingsTalkTheHorsePuzzleAndTheKingsLastWordEndTheLevel()
		{
			GameMap map = LoadLevel( "Level3", 20 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			HOCollected king = Create( "King", "King" );
			HOCollected knight = Create( "Ohrannik", "knight" );
			knight.Enabled = false;

			//the king is clicked: the helper and the king talk in turn
			king.OnClick();
			Assert.False( king.Enabled );
			foreach( char line in "bcdef" )
			{
				CloseDialog( "king1" + (char)( line - 1 ) + "_me" );
				CloseNpcDialog( "king1" + line );
			}
			Assert.True( knight.Enabled );
			Assert.Contains( "a_pirog", Notes() );
			Assert.Equal( 1, map.ProgressCurrent );

			//the knight's talk ends with the horse to find; the horse puzzle solved, the horse is in the inventory
			knight.Enabled = false;
			map.OnDialogClosed( "knight2d" );
			Assert.Contains( "b2", Notes() );
			map.OnDialogClosed( "PicHorsePuzzleComplete" );
			Assert.True( knight.Enabled );
			Assert.True( NoteStruck( "b2" ) );
			Assert.Equal( 2, map.ProgressCurrent );
			Frames( 40 );
			Assert.NotNull( HudTests.Hud( app ).Controls[ "Panel\\small-horse.png" ] );

			//the king's last word ends the level
			king.Status = 1;
			king.Enabled = true;
			king.OnClick();
			CloseDialog( "king2a_me" );
			CloseNpcDialog( "king2b" );
			CloseDialog( "king2b_me" );
			LevelFinishes();
		}
	}
}
