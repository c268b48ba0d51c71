using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 8: the chukchi's plea, Santa's three fir trees and their puzzles, and the bear's telescope to the next level.</summary>
	public class Level8Tests : LevelTest
	{
		[Fact]
		public void TheChukchiTheFirTreesAndTheBearLeadToTheNextLevel()
		{
			GameMap map = LoadLevel( "Level8", 60 );
			Assert.Equal( new object[] { "0", "00", "a1", "a2", "a3", "a4" }, Notes() );
			HOCollected chukchi = Create( "Chykcha", "chukcha" );
			HOCollected shovel = Create( "l8_Lopata_0", null );
			shovel.Enabled = false;

			//the chukchi, frozen in, asks for a shovel
			chukchi.OnClick();
			CloseDialog( "chukcha1a_me" );
			CloseNpcDialog( "chukcha1b" );
			CloseDialog( "chukcha1b_me" );
			CloseNpcDialog( "chukcha1c" );
			Assert.Equal( 1, map.ProgressCurrent );
			Assert.True( shovel.Enabled );
			Assert.Contains( "b3", Notes() );

			//Santa wants his trees lit: each opens its lights puzzle, whose restart opens it anew
			HOCollected tree1 = Create( "l8_EL01_0", "el1" );
			HOCollected tree2 = Create( "l8_EL02_0", "el2" );
			HOCollected tree3 = Create( "l8_EL_0", "el3" );
			tree1.Enabled = false;
			map.OnDialogClosed( "santa2a" );
			Assert.Equal( 2, map.ProgressCurrent );
			Assert.True( tree1.Enabled );
			tree1.OnClick();
			Frames( 15 );
			ElWindow puzzle = StartTests.Find<ElWindow>( HudTests.Window( app ) );
			Assert.Equal( "El-1", puzzle.Name );
			Click( puzzle.Controls[ "El-1\\Restart" ] );
			Frames( 15 );
			ElWindow again = StartTests.Find<ElWindow>( HudTests.Window( app ) );
			Assert.NotNull( again );
			Assert.NotSame( puzzle, again );
			Assert.Equal( "El-1", again.Name );
			SolvePuzzle<ElWindow>();
			Assert.Equal( 3, map.ProgressCurrent );
			Assert.True( tree1.Collected );
			Assert.Equal( "2 x elka", NoteText( "n3" ) );

			//the last tree lit, in any order, takes the count off the task
			tree3.OnClick();
			SolvePuzzle<ElWindow>();
			Assert.Equal( "1 x elka", NoteText( "n3" ) );
			tree2.OnClick();
			SolvePuzzle<ElWindow>();
			Assert.Equal( 5, map.ProgressCurrent );
			Frames( 80 );
			Assert.DoesNotContain( "n3", Notes() );

			//the bear's things found, the telescope given ends the level
			HOCollected bear = Create( "Medved", "medved" );
			bear.Status = 4;
			bear.Enabled = false;
			foreach( string name in new string[] { "l8_Globus_0", "l8_Teleskop_0", "l8_lineika_0", "l8_Lypa_0", "l8_Kompas_0" } )
				Create( name, "for_medved2" ).OnClick();
			Assert.Equal( 10, map.ProgressCurrent );
			Assert.True( bear.Enabled );
			Frames( 40 );
			Click( HudTests.Hud( app ).Controls[ "Panel\\teleskop.png" ] );
			bear.OnClick();
			Assert.Equal( 5, bear.Status );
			CloseNpcDialog( "medved5a" );
			Assert.Equal( 11, map.ProgressCurrent );
			CloseDialog( "medved5a_me" );
			LevelFinishes();
		}
	}
}
