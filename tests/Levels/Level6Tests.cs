using System;
using System.IO;
using Engine.EntitySystem;
using GameEntities;
using Xunit;

namespace Tests.Levels
{
	/// <summary>Level 6: the red dragon asks for fish, the saw gears puzzle, and the compass to the next level.</summary>
	public class Level6Tests : LevelTest
	{
		[Fact]
		public void TheDragonsFishTheSawGearsAndTheCompassEndTheLevel()
		{
			GameMap map = LoadLevel( "Level6", 30 );
			Assert.Equal( new object[] { "0", "00" }, Notes() );
			HOCollected dragon = Create( "l6_Dragon01", "dragon01" );
			HOCollected saw = Create( "l6_Pila2_0", null );
			HOCollected[] fish = new HOCollected[ 10 ];
			for( int n = 0; n < fish.Length; n++ )
			{
				fish[ n ] = Create( "l6_fish" + ( n + 1 ).ToString( "00" ) + "_0", "fish" );
				fish[ n ].Enabled = false;
			}

			//the dragon talks; he wants fish, which are hinted next
			dragon.OnClick();
			CloseDialog( "dragon01a_me" );
			Assert.Equal( 1, map.ProgressCurrent );
			Assert.Equal( 2, dragon.Status );
			CloseNpcDialog( "dragon01a" );
			CloseDialog( "dragon01b_me" );
			CloseNpcDialog( "dragon01b" );
			Assert.True( fish[ 0 ].Enabled );
			Assert.True( fish[ 0 ].HelpIndex > 0 );
			Assert.StartsWith( "10 x ", NoteText( "a11" ) );

			fish[ 0 ].OnClick();
			Assert.True( fish[ 0 ].Collected );
			Assert.StartsWith( "9 x ", NoteText( "a11" ) );

			//the saw gears puzzle solved: the saw goes on, the helper says so
			int progress = map.ProgressCurrent;
			map.OnDialogClosed( "SawGearsPuzzleComplete" );
			Assert.Equal( 3, saw.Status );
			Assert.Equal( progress + 1, map.ProgressCurrent );
			CloseDialog( "pila02b_me" );

			//the compass found ends the level
			HOCollected compass = Create( "l6_kompas_0", "kompas" );
			compass.OnClick();
			Assert.True( compass.Collected );
			Assert.Equal( progress + 2, map.ProgressCurrent );
			CloseDialog( "kompas_me" );
			LevelFinishes();
		}

		[Fact]
		public void ThePedestalTheDoorAndTheHintCounterAreKeptBySaveAndLoad()
		{
			LoadLevel( "Level6", 30 );
			HOCollected door = Create( "l6_door_0", "door" );
			Create( "l6_Postament01_0", "postament" ).Status = 1;
			door.Status = 2;
			Create( "l6_kompas_0", "kompas" ).HelpIndex = 7;
			Type util = door.LogicObject.GetType().Assembly.GetType( door.LogicObject.GetType().Namespace + ".util" );
			string file = Path.Combine( Path.GetTempPath(), "Level6Tests.world" );
			Assert.True( app.WorldSave( file ) );
			util.GetField( "GlobalHelpIndex" ).SetValue( null, 0 );
			app.SetNeedWorldLoad( file );
			Frames( 3 );
			File.Delete( file );
			Assert.Equal( 1, ( (HOCollected)Entities.Instance.GetByName( "l6_Postament01_0" ) ).Status );
			Assert.Equal( 2, ( (HOCollected)Entities.Instance.GetByName( "l6_door_0" ) ).Status );
			Assert.Equal( 7, util.GetField( "GlobalHelpIndex" ).GetValue( null ) );
		}
	}
}
