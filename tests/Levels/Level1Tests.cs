using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 1: the letter in the mailbox and the fruits (the boat's flight runs a designer method of the map file, which doesn't exist).</summary>
	public class Level1Tests : LevelTest
	{
		[Fact]
		public void TheLetterOpensTheFruitTask()
		{
			GameMap map = LoadLevel( "Level1", 20 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			HOCollected mailbox = Create( "Mailbox", "mailbox" );
			HOCollected apple = Create( "Aple01", "fruits" );
			Create( "Aple02", "fruits" );
			apple.Enabled = false;

			//the mailbox holds the letter
			mailbox.OnClick();
			Frames( 15 );
			PuzzleTemplate letter = StartTests.Find<PuzzleTemplate>( HudTests.Window( app ) );
			Assert.Equal( "DialogLetter", letter.Name );
			Assert.False( mailbox.Enabled );
			Assert.Equal( 1, map.ProgressCurrent );

			//the letter read, the helper thinks of Ludvig; then the fruits are to be found
			string closed = null;
			map.DialogClosed += delegate( GameMap m, string name ) { closed = name; };
			Click( letter.Controls[ "DialogLetter\\Close" ] );
			Frames( 15 );
			Assert.Equal( "DialogLetter", closed );
			CloseDialog( "think_about_ludvig" );
			Assert.True( apple.Enabled );
			Assert.Contains( "01products", Notes() );
			Assert.Contains( "4onship", Notes() );
			Assert.StartsWith( "2 x ", NoteText( "11" ) );

			apple.OnClick();
			Assert.True( apple.Collected );
			Assert.StartsWith( "1 x ", NoteText( "11" ) );
			Assert.Equal( 2, map.ProgressCurrent );
		}
	}
}
