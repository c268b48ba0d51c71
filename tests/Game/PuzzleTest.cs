using System;
using System.Collections.Generic;
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using Game;
using GameCommon;
using GameEntities;
using Xunit;

namespace Tests.Game
{
	/// <summary>
	/// What the puzzle tests share: the game started to a level, a puzzle opened the way the levels open
	/// it (a console command or a "wnd:" screen message), the player's clicks and drags, and the reports
	/// that reach the level logic through GameMap's DialogClosed event. The program ends after each test,
	/// passed or failed.
	/// </summary>
	public abstract class PuzzleTest : IDisposable
	{
		protected GameEngineApp app;
		protected HiddenObjectGameWindow level;
		/// <summary>The puzzle opened last.</summary>
		protected PuzzleTemplate puzzle;
		protected List<string> reports = new List<string>();

		/// <summary>Starts the game (ending the one before, if any), loads the level and listens for its reports.</summary>
		protected void StartLevel( string levelName = "Level1", bool easyMode = false )
		{
			Dispose();
			reports.Clear();
			app = StartTests.StartToMainMenu();
			app.EasyMode = easyMode;
			app.SetNeedMapLoad( "Maps\\" + levelName + "\\Map.map" );
			Frames( 3 );
			level = Find<HiddenObjectGameWindow>();
			Assert.NotNull( level );
			GameMap.Instance.DialogClosed += delegate( GameMap map, string name ) { reports.Add( name ); };
		}

		public void Dispose()
		{
			if( app == null )
				return;
			// The mode for new levels is kept by the configuration, past this program: normal again for the tests after.
			app.EasyMode = false;
			app.SetNeedExit();
			app.Run();
			app = null;
		}

		/// <summary>Sends what a level sends: a screen message ("wnd:X" and the like) or a console command.</summary>
		protected void Send( string opener )
		{
			if( opener.StartsWith( "wnd:" ) || opener.StartsWith( "CannonWindow:" ) || opener.StartsWith( "Close" ) )
				GameMap.Instance.AddScreenMessage( opener );
			else
				EngineConsole.Instance.ExecuteString( opener );
		}

		/// <summary>Opens a puzzle the way a level does and waits for its fade-in; returns its layout's root.</summary>
		protected Control Open<T>( string opener, string root ) where T : PuzzleTemplate
		{
			Send( opener );
			return Opened<T>( root );
		}

		protected Control Open( string opener, string root )
		{
			return Open<PuzzleTemplate>( opener, root );
		}

		/// <summary>The puzzle that has just opened, after its fade-in; returns its layout's root.</summary>
		protected Control Opened<T>( string root ) where T : PuzzleTemplate
		{
			Frames( 15 );
			T window = Find<T>();
			Assert.NotNull( window );
			Assert.Equal( WindowStatus.WindowShown, window.Status );
			puzzle = window;
			return Child( window, root );
		}

		protected Control Opened( string root )
		{
			return Opened<PuzzleTemplate>( root );
		}

		protected static Control Child( Control window, string path )
		{
			Control control = window.Controls[ path ];
			Assert.NotNull( control );
			return control;
		}

		protected T Find<T>() where T : Control
		{
			return StartTests.Find<T>( app.ControlManager );
		}

		protected void Frames( int count )
		{
			StartTests.Frames( app, count );
		}

		protected void Wait( float seconds )
		{
			Frames( (int)Math.Ceiling( seconds / .05f ) );
		}

		protected static Vec2 Centre( Control control )
		{
			return control.GetScreenRectangle().GetCenter();
		}

		protected void Click( Control control )
		{
			StartTests.Click( app, control );
		}

		protected void Click( Control window, string path )
		{
			Click( Child( window, path ) );
		}

		/// <summary>A click after moving the mouse to a point.</summary>
		protected void ClickAt( Vec2 point )
		{
			app.DoMouseMove( point );
			app.DoMouseDown( EMouseButtons.Left );
			app.DoMouseUp( EMouseButtons.Left );
			Frames( 1 );
		}

		/// <summary>Presses on a control, moves the mouse to a point and lets go.</summary>
		protected void Drag( Control from, Vec2 to )
		{
			app.DoMouseMove( Centre( from ) );
			app.DoMouseDown( EMouseButtons.Left );
			Frames( 1 );
			app.DoMouseMove( to );
			Frames( 1 );
			app.DoMouseUp( EMouseButtons.Left );
			Frames( 1 );
		}

		protected void Drag( Control from, Control to )
		{
			Drag( from, Centre( to ) );
		}

		protected void Drag( Control window, string from, string to )
		{
			Drag( Child( window, from ), Child( window, to ) );
		}

		/// <summary>Waits out the closing fade and checks the reports the level got, and that the puzzle is gone.</summary>
		protected void AssertReports( params string[] expected )
		{
			Wait( 3 );
			Assert.Equal( expected, reports.ToArray() );
			Assert.Null( StartTests.Find<PuzzleTemplate>( level ) );
		}

		/// <summary>
		/// Frames until the report arrives (a minute of game time at most) and a few more; the window must
		/// report once: no other report starts with its name.
		/// </summary>
		protected void AssertReportOnce( string name )
		{
			for( int n = 0; n < 1200 && !reports.Contains( name ); n++ )
				app.DoTick( .05f );
			Frames( 10 );
			string plain = name.Replace( "Complete", "" );
			Assert.Equal( new string[] { name }, reports.FindAll( delegate( string r ) { return r.StartsWith( plain ); } ) );
		}
	}
}
