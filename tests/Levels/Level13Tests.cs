using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 13: the emperor's torn recipe, and the princess's cat with bow and pencil to the end of the game.</summary>
	public class Level13Tests : LevelTest
	{
		[Fact]
		public void EasyModeChosenPastHalfTheRecipeStillCollectsTheRest()
		{
			GameMap map = LoadLevel( "Level13", 40 );
			HOCollected[] pieces = new HOCollected[ 7 ];
			for( int n = 0; n < pieces.Length; n++ )
				pieces[ n ] = Create( "l13_List0" + ( n + 1 ) + "_0", "listik" );
			for( int n = 0; n < 5; n++ )
				pieces[ n ].OnClick();
			app.EasyMode = true;
			pieces[ 5 ].OnClick();
			Assert.True( pieces[ 6 ].Collected );
			Assert.Equal( 7, map.ProgressCurrent );
		}

		[Fact]
		public void TheRecipeAndThePrincesssCatEndTheGame()
		{
			GameMap map = LoadLevel( "Level13", 40 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			HOCollected emperor = Create( "Imperator", "imperator" );
			HOCollected[] pieces = new HOCollected[ 7 ];
			for( int n = 0; n < pieces.Length; n++ )
			{
				pieces[ n ] = Create( "l13_List0" + ( n + 1 ) + "_0", "listik" );
				pieces[ n ].Enabled = false;
			}

			//the emperor wants his recipe: its pieces are to be found
			emperor.OnClick();
			Assert.False( emperor.Enabled );
			CloseDialog( "imperator1a_me" );
			CloseNpcDialog( "imperator1b" );
			CloseDialog( "imperator1b_me" );
			CloseNpcDialog( "imperator1c" );
			Assert.Equal( 1, map.ProgressCurrent );
			Assert.True( pieces[ 0 ].Enabled );
			Assert.Equal( new object[] { "0", "00", "a1", "a2", "a3" }, Notes() );

			//the pieces found make the recipe in the inventory; its click opens its puzzle
			foreach( HOCollected piece in pieces )
				piece.OnClick();
			Assert.Equal( 8, map.ProgressCurrent );
			Frames( 40 );
			Control panel = HudTests.Hud( app ).Controls[ "Panel" ];
			Click( panel.Controls[ "list.png" ] );
			SolvePuzzle<DoorWindow>();
			Assert.Equal( 9, map.ProgressCurrent );
			Assert.True( emperor.Enabled );
			Frames( 80 );
			Assert.DoesNotContain( "a3", Notes() );

			//the cat given to the princess comes back to the inventory; with the bow and the pencil
			//(in either order) it is the princess's again
			HOCollected princess = Create( "Princess", "princess" );
			HOCollected bow = Create( "l13_Babochka_0", "bantik" );
			HOCollected pencil = Create( "l13_Cylinder03_0", "karandash" );
			princess.Status = 2;
			princess.Enabled = false;
			map.OnDialogClosed( "princess2a" );
			Assert.Equal( 10, map.ProgressCurrent );
			Assert.True( bow.Enabled );
			pencil.OnClick();
			bow.OnClick();
			Assert.Equal( 12, map.ProgressCurrent );
			Frames( 40 );
			Click( panel.Controls[ "karandash.png" ] );
			Assert.True( map.IsCursor( "karandash.png" ) );
			Click( panel.Controls[ "cat.png" ] );
			Frames( 40 );
			Assert.Null( panel.Controls[ "cat.png" ] );
			Assert.Equal( "none", map.Cursor );
			Click( panel.Controls[ "bantik.png" ] );
			Click( panel.Controls[ "gingercat.png" ] );
			Frames( 40 );
			Assert.Equal( 14, map.ProgressCurrent );
			Assert.True( princess.Enabled );

			//the princess's thanks end the level, the last one
			Click( panel.Controls[ "bantikgingercat.png" ] );
			princess.OnClick();
			Assert.Equal( 15, map.ProgressCurrent );
			//one line of hers follows the other
			Frames( 15 );
			NPCDialogWindow npc = StartTests.Find<NPCDialogWindow>( HudTests.Window( app ) );
			Assert.Equal( "princess3a", npc.Name );
			Click( npc.Controls[ "NPCDialog\\Close" ] );
			CloseNpcDialog( "princess3b" );
			LevelFinishes();
		}
	}
}
