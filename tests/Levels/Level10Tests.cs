using Engine.UISystem;
using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 10: the samurai's talk, the magnifier and its puzzle, and the pandas' farewell to the next level.</summary>
	public class Level10Tests : LevelTest
	{
		[Fact]
		public void TheSamuraiTheMagnifierPuzzleAndThePandasLeadToTheNextLevel()
		{
			GameMap map = LoadLevel( "Level10", 30 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			HOCollected samurai = Create( "l10_Japan1_0", "samurai" );
			HOCollected samurai2 = Create( "l10_Japan2_0", "samurai" );
			HOCollected lupa = Create( "l10_Lypa_0", "lupa" );
			lupa.Enabled = false;

			//the samurai tell of the theft: the magnifier is to be found
			samurai.OnClick();
			Assert.False( samurai2.Enabled );
			Assert.Equal( 1, samurai2.Status );
			CloseDialog( "samurai1a_me" );
			CloseNpcDialog( "samurai1b" );
			CloseDialog( "samurai1b_me" );
			CloseNpcDialog( "samurai1c" );
			Assert.Equal( 1, map.ProgressCurrent );
			Assert.True( lupa.Enabled );
			Assert.Equal( new object[] { "0", "00", "a1", "a2", "a3" }, Notes() );

			//the magnifier found comes to the inventory; its click opens its puzzle
			lupa.OnClick();
			Assert.Equal( 2, map.ProgressCurrent );
			Frames( 40 );
			Control panel = HudTests.Hud( app ).Controls[ "Panel" ];
			Click( panel.Controls[ "lupa.png" ] );
			SolvePuzzle<LypaWindow>();
			Assert.Equal( 3, map.ProgressCurrent );
			Assert.True( samurai.Enabled );
			Frames( 40 );
			Assert.NotNull( panel.Controls[ "ninjas_inv.png" ] );
			Assert.Null( panel.Controls[ "lupa.png" ] );

			//the pandas, once in their space suits, say farewell: the level ends
			HOCollected panda = Create( "l10_Panda1_0", "panda" );
			HOCollected panda2 = Create( "l10_Panda2_0", "panda" );
			panda.Status = 3;
			panda.OnClick();
			Assert.Equal( 4, map.ProgressCurrent );
			Assert.Equal( 4, panda2.Status );
			CloseDialog( "panda4a_me" );
			CloseNpcDialog( "panda4b" );
			Assert.Equal( 5, map.ProgressCurrent );
			LevelFinishes();
		}
	}
}
