using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 7a: the broken pump, its springs and nails and its puzzle, and the map found to the next level.</summary>
	public class Level7aTests : LevelTest
	{
		[Fact]
		public void ThePumpsPartsAndPuzzleAndTheMapLeadToTheNextLevel()
		{
			GameMap map = LoadLevel( "Level7a", 40 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			HOCollected pump = Create( "l7a_nasos1_0", "nasos" );
			string[] names = { "l7a_Pryjinka01_0", "l7a_Pryjinka02_0", "l7a_Pryjinka03_0", "l7a_Pryjinka04_0",
				"l7a_Pryjinka05_0", "l7a_Gvozd01_0", "l7a_Gvozd02_0", "l7a_Gvozd03_0" };
			HOCollected[] parts = new HOCollected[ names.Length ];
			for( int n = 0; n < parts.Length; n++ )
			{
				parts[ n ] = Create( names[ n ], n < 5 ? "prujinka" : "NailLogic" );
				parts[ n ].Enabled = false;
			}

			//the pump doesn't work: its springs and nails are to be found
			pump.OnClick();
			Assert.False( pump.Enabled );
			Assert.Equal( new object[] { "0", "00", "c32", "c33", "c4", "c5" }, Notes() );
			Assert.Equal( "\n", NoteText( "c33" ) );
			Assert.StartsWith( "5 x ", NoteText( "c5" ) );
			CloseDialog( "nasos_not_work" );
			Assert.Equal( 1, map.ProgressCurrent );
			Assert.True( parts[ 0 ].Enabled );

			//all found, the parts held on the pump open its puzzle
			foreach( HOCollected part in parts )
				part.OnClick();
			Assert.Equal( 9, map.ProgressCurrent );
			Assert.True( pump.Enabled );
			Frames( 40 );
			Control panel = HudTests.Hud( app ).Controls[ "Panel" ];
			Click( panel.Controls[ "zapchasti.png" ] );
			pump.OnClick();
			SolvePuzzle<NasosWindow>();
			Assert.Equal( 10, map.ProgressCurrent );
			Assert.False( pump.Enabled );
			Frames( 80 );
			Assert.DoesNotContain( "c4", Notes() );
			Assert.Null( panel.Controls[ "zapchasti.png" ] );

			//the map found in the chest ends the level
			HOCollected seaMap = Create( "l7a_Map_0", "svitok" );
			seaMap.OnClick();
			Assert.Equal( 11, map.ProgressCurrent );
			CloseDialog( "finish_level" );
			LevelFinishes();
		}
	}
}
