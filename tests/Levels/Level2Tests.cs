using Engine.UISystem;
using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 2: the pieces of the broken door and the closed door (the castle door runs a designer method of the map file, which doesn't exist).</summary>
	public class Level2Tests : LevelTest
	{
		[Fact]
		public void ThePiecesMakeTheDoorAndTheClosedDoorTellsThePlayer()
		{
			//the level has no map script: its task list starts empty
			GameMap map = LoadLevel( "Level2", 20 );
			Assert.Null( map.LogicObject );
			Assert.Empty( Notes() );

			HOCollected[] pieces = new HOCollected[ 10 ];
			for( int n = 0; n < pieces.Length; n++ )
				pieces[ n ] = Create( "Oblomok" + ( n + 1 ).ToString( "00" ), "splinter" );
			pieces[ 0 ].OnClick();
			Assert.True( pieces[ 0 ].Collected );
			Assert.StartsWith( "9 x ", NoteText( "5oblomok" ) );
			Assert.Equal( 1, map.ProgressCurrent );

			//the last piece gives the door to the inventory
			for( int n = 1; n < pieces.Length; n++ )
				pieces[ n ].OnClick();
			Assert.True( NoteStruck( "5oblomok" ) );
			Assert.Equal( 10, map.ProgressCurrent );
			Frames( 40 );
			Assert.IsType<InvertoryItem>( HudTests.Hud( app ).Controls[ "Panel\\door.png" ] );

			//the closed door tells the player so
			HOCollected door = Create( "Door00", "door" );
			door.OnClick();
			CloseDialog( "doors_closed" );
			Assert.False( door.Enabled );
			Assert.Equal( "speak_knight", map.AvatarHelp );
		}
	}
}
