/*
 * Starts the real GameEngineApp and plays it like a user. Frames ticks it at .05 s, Find searches
 * the control tree, Click sends a centred left click, and StartToMainMenu gets past the splash
 * with Escape.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using Game;
using Xunit;

namespace Tests.Game
{
	/// <summary>The game as a player starts it: the real GameEngineApp, driven by frames and input.</summary>
	public class StartTests
	{
		internal static void Frames( GameEngineApp app, int count )
		{
			// Each frame is .05 s of game time, so 30 frames are 1.5 s.
			for( int n = 0; n < count; n++ )
				app.DoTick( .05f );
		}

		internal static T Find<T>( Control parent ) where T : Control
		{
			// Depth first: a control is tested before its own children, and those before its later
			// siblings; the first match in that order is returned, or null when none is found.
			foreach( Control control in parent.Controls )
			{
				if( control is T )
					return (T)control;
				T found = Find<T>( control );
				if( found != null )
					return found;
			}
			return null;
		}

		/// <summary>A left click in the middle of a control, as the host window hands it on.</summary>
		internal static void Click( GameEngineApp app, Control control )
		{
			Assert.NotNull( control );
			app.DoMouseMove( control.GetScreenRectangle().GetCenter() );
			app.DoMouseDown( EMouseButtons.Left );
			// Down and up go in together, then one tick lets the click act.
			app.DoMouseUp( EMouseButtons.Left );
			Frames( app, 1 );
		}

		internal static GameEngineApp StartToMainMenu()
		{
			GameEngineApp app = new GameEngineApp();
			// Create must succeed, and two frames later the splash must show. Escape removes it,
			// and two more frames bring the main menu.
			Assert.True( app.Create() );
			Frames( app, 2 );
			Assert.NotNull( Find<SplashWindow>( app.ControlManager ) );
			app.DoKeyDown( new KeyEvent( EKeys.Escape ) );
			Frames( app, 2 );
			Assert.Null( Find<SplashWindow>( app.ControlManager ) );
			Assert.NotNull( Find<HOMainMenuWindow>( app.ControlManager ) );
			return app;
		}

		[Fact]
		public void StartsAndEscapeSkipsTheLogosToTheMainMenu()
		{
			GameEngineApp app = StartToMainMenu();
			// Exit is asked for before Run is called.
			app.SetNeedExit();
			app.Run();
		}

		[Fact]
		public void ExitFromTheMainMenuEndsTheProgram()
		{
			GameEngineApp app = StartToMainMenu();
			HOMainMenuWindow menu = Find<HOMainMenuWindow>( app.ControlManager );

			Click( app, menu.Controls[ "HOMainMenu\\Exit" ] );
			HOConfirmExitWindow confirm = Find<HOConfirmExitWindow>( menu );
			Click( app, confirm.Controls[ "HOConfirmExit\\Cancel" ] );
			Frames( app, 1 );
			Assert.Null( Find<HOConfirmExitWindow>( menu ) );

			Click( app, menu.Controls[ "HOMainMenu\\Exit" ] );
			Click( app, Find<HOConfirmExitWindow>( menu ).Controls[ "HOConfirmExit\\OK" ] );
			// The exit is not immediate: right after OK it is not yet requested, and 30 frames
			// (1.5 s) later it is.
			Assert.False( app.IsNeedExit );
			Frames( app, 30 );
			Assert.True( app.IsNeedExit );
			app.Run();
		}
	}
}
