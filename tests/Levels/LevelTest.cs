using System;
using System.Collections;
using System.Reflection;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Game;
using Tests.Game;
using Xunit;

namespace Tests.Levels
{
	/// <summary>
	/// A level's story script as the game runs it: the level loaded by its map name, its objects
	/// created by the names its script uses, driven as the level window drives them.
	/// </summary>
	public abstract class LevelTest : IDisposable
	{
		protected GameEngineApp app;

		/// <summary>The program ends after each test, passed or failed.</summary>
		public void Dispose()
		{
			if( app != null )
			{
				// The mode for new levels is kept by the configuration, past this program: normal again for the tests after.
				app.EasyMode = false;
				app.SetNeedExit();
				app.Run();
			}
		}

		/// <summary>Loads the level as the level map does; its progress has the steps given (its map data sets them).</summary>
		protected GameMap LoadLevel( string level, int progressTotal )
		{
			app = StartTests.StartToMainMenu();
			app.SetNeedMapLoad( "Maps\\" + level + "\\Map.map" );
			StartTests.Frames( app, 3 );
			Assert.Equal( level, GameMap.Instance.Name );
			Assert.NotNull( HudTests.Hud( app ) );
			GameMap.Instance.ProgressTotal = progressTotal;
			return GameMap.Instance;
		}

		/// <summary>
		/// An object of the level, of the entity type and logic class its script gives it. It stands
		/// behind the camera, out of the way of the clicks on the screen: the tests click it as the
		/// level window does (OnClick).
		/// </summary>
		protected static T Create<T>( string type, string name, string logicClass ) where T : HOCollected
		{
			T obj = (T)Entities.Instance.Create( type, Map.Instance );
			obj.Name = name;
			obj.Position = new Vec3( -100, 0, 0 );
			if( logicClass != null )
				obj.LogicClass = LogicSystemManager.Instance.MapClassManager.GetByName( logicClass );
			obj.PostCreate();
			if( logicClass != null )
				Assert.NotNull( obj.LogicObject );
			return obj;
		}

		protected static HOCollected Create( string name, string logicClass )
		{
			return Create<HOCollected>( "HOCollected", name, logicClass );
		}

		/// <summary>The keys of the task list, in its order.</summary>
		protected static object[] Notes()
		{
			return new ArrayList( GameMap.Instance.notesList.Keys ).ToArray();
		}

		protected static string NoteText( string key )
		{
			GameMap.ScreenNote note = (GameMap.ScreenNote)GameMap.Instance.notesList[ key ];
			Assert.NotNull( note );
			return note.text;
		}

		protected static bool NoteStruck( string key )
		{
			return ( (GameMap.ScreenNote)GameMap.Instance.notesList[ key ] ).strikeout;
		}

		protected void Frames( int count )
		{
			StartTests.Frames( app, count );
		}

		/// <summary>Frames as long as they take: the entities (timers, delays) tick by the real time.</summary>
		protected void RealSeconds( float seconds )
		{
			for( int n = 0; n < seconds * 20; n++ )
			{
				System.Threading.Thread.Sleep( 50 );
				app.DoTick( .05f );
			}
		}

		protected void Click( Control control )
		{
			StartTests.Click( app, control );
		}

		/// <summary>The helper's dialog shows the message of the name; a click closes it, and the level hears of it.</summary>
		protected void CloseDialog( string name )
		{
			Frames( 15 );
			Control dialog = HudTests.Hud( app ).Controls[ "Dialog" ];
			Assert.True( dialog.Visible );
			Assert.Equal( name, dialog.Text );
			Click( dialog );
			Frames( 15 );
			Assert.False( dialog.Visible );
		}

		/// <summary>A character of the level speaks (an NPC dialog of the key); its close button closes it.</summary>
		protected void CloseNpcDialog( string name )
		{
			Frames( 15 );
			NPCDialogWindow npc = StartTests.Find<NPCDialogWindow>( HudTests.Window( app ) );
			Assert.NotNull( npc );
			Assert.Equal( name, npc.Name );
			Click( npc.Controls[ "NPCDialog\\Close" ] );
			Frames( 15 );
			Assert.Null( StartTests.Find<NPCDialogWindow>( HudTests.Window( app ) ) );
		}

		/// <summary>
		/// The puzzle window of the type is open; the player solves it: it fades out and reports
		/// its name with "Complete" to the level.
		/// </summary>
		protected void SolvePuzzle<T>() where T : PuzzleTemplate
		{
			Frames( 15 );
			T puzzle = StartTests.Find<T>( HudTests.Window( app ) );
			Assert.NotNull( puzzle );
			string closed = null;
			GameMap.DialogClosedDelegate report = delegate( GameMap map, string name ) { closed = name; };
			GameMap.Instance.DialogClosed += report;
			typeof( PuzzleTemplate ).GetMethod( "PuzzleComplete", BindingFlags.Instance | BindingFlags.NonPublic, null,
				Type.EmptyTypes, null ).Invoke( puzzle, null );
			Frames( 40 );
			GameMap.Instance.DialogClosed -= report;
			Assert.Equal( puzzle.Name + "Complete", closed );
			Assert.Null( StartTests.Find<T>( HudTests.Window( app ) ) );
		}

		/// <summary>The level is finished: the statistics come after their delay, then the level map.</summary>
		protected void LevelFinishes()
		{
			RealSeconds( 5 );
			HOStatisticsWindow statistics = StartTests.Find<HOStatisticsWindow>( app.ControlManager );
			Assert.NotNull( statistics );
			Click( statistics.Controls[ "HOStatistics\\Next" ] );
			Frames( 2 );
			Assert.NotNull( StartTests.Find<HOMapWindow>( app.ControlManager ) );
		}
	}
}
