using GameEntities;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 7: the captain and the rebel pirates' rum, the picture puzzle, and the hold to the next level.</summary>
	public class Level7Tests : LevelTest
	{
		[Fact]
		public void TheCaptainTheRumThePicturePuzzleAndTheHoldEndTheLevel()
		{
			GameMap map = LoadLevel( "Level7", 30 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			HOCollected captain = Create( "Capitan_0", "capitan" );
			HOCollected pirate = Create( "Pirat_6", null );
			HOCollected rum = Create( "l7_Rum01_0", "RumItem" );
			Create( "l7_Rum02_0", "RumItem" );
			pirate.Enabled = false;
			rum.Enabled = false;

			//the captain asks to put the rebellion down
			captain.OnClick();
			CloseDialog( "capitan1a_me" );
			CloseNpcDialog( "capitan1b" );
			Assert.Equal( 1, map.ProgressCurrent );
			Assert.True( pirate.Enabled );
			Assert.Contains( "a_0", Notes() );

			//a pirate wants rum
			map.OnDialogClosed( "pirat1b" );
			Assert.True( rum.Enabled );
			Assert.StartsWith( "2 x ", NoteText( "b2" ) );
			rum.OnClick();
			Assert.True( rum.Collected );
			Assert.StartsWith( "1 x ", NoteText( "b2" ) );

			//the picture puzzle solved: its pirate is to be spoken to again
			HOCollected painter = Create( "Pirat_2", null );
			painter.Enabled = false;
			int progress = map.ProgressCurrent;
			map.OnDialogClosed( "KartinaPuzzleComplete" );
			Assert.True( painter.Enabled );
			Assert.Equal( progress + 1, map.ProgressCurrent );

			//the ship mended, the captain sends the player to the hold, which ends the level
			HOCollected hold = Create( "l7_pogreb_0", "pogreb" );
			hold.Enabled = false;
			captain.Status = 2;
			captain.Enabled = true;
			captain.OnClick();
			CloseDialog( "capitan3a_me" );
			CloseNpcDialog( "capitan3b" );
			Assert.True( hold.Enabled );
			Assert.Contains( "j1", Notes() );
			hold.OnClick();
			Assert.True( NoteStruck( "j1" ) );
			LevelFinishes();
		}
	}
}
