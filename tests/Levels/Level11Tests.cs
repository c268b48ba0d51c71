using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 11: the king's task, and the saucer's last repairs up to its night flight.</summary>
	public class Level11Tests : LevelTest
	{
		[Fact]
		public void TheKingAndTheSaucersLastRepairsLeadToItsFlight()
		{
			GameMap map = LoadLevel( "Level11", 30 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			HOCollected king = Create( "King", "KingLogic" );
			HOCollected oil = Create( "l11_Neft_0", "OilCollectible" );
			oil.Enabled = false;

			//the king asks for the saucer to be fuelled
			king.OnClick();
			Assert.False( king.Enabled );
			CloseDialog( "king1a_me" );
			CloseNpcDialog( "king1b" );
			Assert.Equal( 1, map.ProgressCurrent );
			Assert.True( oil.Enabled );
			Assert.Equal( new object[] { "0", "00", "a1", "a2", "a3" }, Notes() );

			//the space suit mended, the saucer wants light: the flashlight found opens the night puzzle
			HOCollected ufo = Create( "UFO", "UfoPuzzleStages" );
			HOCollected lamp = Create( "l11_Fonarik_0", "fonarick" );
			lamp.Enabled = false;
			ufo.Status = 9;
			map.OnDialogClosed( "KosmonaftPuzzleComplete" );
			Assert.Equal( 2, map.ProgressCurrent );
			Assert.Equal( 10, ufo.Status );
			Assert.Contains( "f3", Notes() );
			CloseDialog( "tarelka6" );
			Assert.True( lamp.Enabled );
			lamp.OnClick();
			Assert.Equal( 3, map.ProgressCurrent );
			Assert.True( ufo.Enabled );
			Assert.True( NoteStruck( "f3" ) );
			Frames( 40 );
			Control panel = HudTests.Hud( app ).Controls[ "Panel" ];
			Click( panel.Controls[ "fonarik.png" ] );
			Assert.True( map.IsCursor( "fonarik.png" ) );
			ufo.OnClick();
			SolvePuzzle<NightWindow>();
			Assert.Equal( 4, map.ProgressCurrent );
			Assert.Equal( 11, ufo.Status );
			Frames( 40 );
			Assert.Null( panel.Controls[ "fonarik.png" ] );

			//its last words: their close runs the map's designer method "mult" (the flight and the
			//next level's load), which lives in the map file
			Frames( 15 );
			Control dialog = HudTests.Hud( app ).Controls[ "Dialog" ];
			Assert.True( dialog.Visible );
			Assert.Equal( "tarelka7", dialog.Text );
		}
	}
}
