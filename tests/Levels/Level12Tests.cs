using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 12: the alien's dynamite, and the android's system disks to the end of the level.</summary>
	public class Level12Tests : LevelTest
	{
		[Fact]
		public void TheAliensDynamiteAndTheAndroidsDisksLeadToTheNextLevel()
		{
			GameMap map = LoadLevel( "Level12", 40 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			HOCollected alien = Create( "l12_Ufo-MISTER_0", "alien_mister" );
			HOCollected dynamite = Create( "l12_Dinamit_0", "dynamit" );
			dynamite.Enabled = false;

			//the alien asks for the dynamite to be taken off the portal
			alien.OnClick();
			Assert.False( alien.Enabled );
			CloseDialog( "alien6a_me" );
			CloseNpcDialog( "alien6b" );
			Assert.Equal( 1, map.ProgressCurrent );
			Assert.True( dynamite.Enabled );
			Assert.Equal( new object[] { "0", "00", "e1", "e2" }, Notes() );

			//the dynamite's puzzle solved, the alien speaks again
			dynamite.OnClick();
			SolvePuzzle<DinamitWindow>();
			Assert.Equal( 2, map.ProgressCurrent );
			Assert.True( alien.Enabled );
			Assert.False( dynamite.Visible );

			//the android calibrated wants its system: the disks found and given end the level
			HOCollected android = Create( "Dancer_Dest", "android_dest" );
			android.Status = 6;
			android.Enabled = false;
			for( int n = 1; n <= 7; n++ )
				Create( "l12_CD-0" + n + "_0", "CdItem" ).OnClick();
			Assert.Equal( 9, map.ProgressCurrent );
			Assert.True( android.Enabled );
			Frames( 40 );
			Control panel = HudTests.Hud( app ).Controls[ "Panel" ];
			Click( panel.Controls[ "cd.png" ] );
			Assert.True( map.IsCursor( "cd.png" ) );
			android.OnClick();
			SolvePuzzle<RobotCodeWindow>();
			Assert.Equal( 10, map.ProgressCurrent );
			Assert.Equal( 7, android.Status );
			Assert.False( android.Enabled );
			CloseNpcDialog( "android4a" );
			LevelFinishes();
		}
	}
}
