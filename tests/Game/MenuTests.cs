/*
 * Drives the game's real menus from a started app by feeding it key, character and mouse events
 * and letting frames run, then checks the windows that open and what reaches disk. Each test
 * starts at the main menu, walks a path a player would take, and always exits the app in a finally
 * block. Tests that write the user's data are wrapped in a sandbox for profiles, the configuration
 * or the whole profiles folder. Each sandbox is disposed only after the app has exited, so the
 * restored state is what the next start reads. RestartedProfiles and a second StartToMainMenu
 * stand for a new run, so values are checked as read back rather than as held in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using Game;
using GameCommon;
using GameEntities;
using Xunit;
using static Tests.Game.StartTests;

namespace Tests.Game
{
	/// <summary>The menus, profiles, options and saves as a player reaches them from the main menu.</summary>
	public class MenuTests
	{
		/// <summary>
		/// The profiles a test makes (with their saves) are deleted when it ends; the player's own stay current as they were.
		/// The configuration, which names the current profile too, is set aside meanwhile.
		/// </summary>
		sealed class ProfileSandbox : IDisposable
		{
			/// <summary>
			/// Field initializers run in order before any test code, so the profile names and the
			/// current name are taken while the player's configuration is still in place, and only
			/// then is it set aside.
			/// </summary>
			List<string> before = HOUserProfileManager.Instance.UserProfiles;
			string current = HOUserProfileManager.CurrentUserName;
			ConfigSandbox config = new ConfigSandbox();

			public void Dispose()
			{
				// Every profile whose name was not there at the start is deleted, however the test
				// made it: through the menus, by UseNewProfile or by a rename, since a renamed
				// profile carries a new name.
				foreach( string name in HOUserProfileManager.Instance.UserProfiles )
				{
					if( !before.Contains( name ) )
						HOUserProfileManager.Instance.DeleteUserProfile( name );
				}
				// The current profile is set back only after the deletions, because a test may
				// have left one of the just deleted profiles current.
				HOUserProfileManager.Instance.SetCurrentUserProfile( current );
				config.Dispose();
			}
		}

		/// <summary>The user's configuration file is set aside while a test writes its own, and put back after.</summary>
		sealed class ConfigSandbox : IDisposable
		{
			/// <summary>
			/// Internal so that the cheats test can write its own configuration to this same path
			/// while a sandbox holds the player's.
			/// </summary>
			internal static readonly string FilePath = Path.Combine( Engine.FileSystem.VirtualFileSystem.UserDirectoryPath, "Engine.config" );
			/// <summary>
			/// Read in the field initializer, before the constructor deletes the file; null means
			/// there was none, and then Dispose writes nothing back, so whatever file the test left
			/// is simply removed.
			/// </summary>
			string saved = File.Exists( FilePath ) ? File.ReadAllText( FilePath ) : null;

			public ConfigSandbox()
			{
				// With the player's file gone, each start within the test reads only a
				// configuration the test itself writes.
				if( saved != null )
					File.Delete( FilePath );
			}

			public void Dispose()
			{
				// The test's file is removed first and the saved text written after it, so the end
				// state is the same whether or not the test created a file.
				if( File.Exists( FilePath ) )
					File.Delete( FilePath );
				if( saved != null )
					File.WriteAllText( FilePath, saved );
			}
		}

		/// <summary>
		/// No profile at all, as on a first start: the player's profiles folder is set aside and the game reads its profiles
		/// again from an empty one; after, the folder is back and read again.
		/// </summary>
		sealed class NoProfiles : IDisposable
		{
			/// <summary>
			/// The folder is moved rather than emptied, so the player's profiles stay untouched on
			/// disk while the test runs.
			/// </summary>
			static readonly string root = HOUserProfileManager.UserProfilesRootPath;
			/// <summary>
			/// Created as a field initializer, so the configuration, which names the current
			/// profile, is set aside before the folder moves.
			/// </summary>
			ConfigSandbox config = new ConfigSandbox();

			public NoProfiles()
			{
				// Throws if a folder with the .aside name already exists, since Directory.Move
				// needs a free target.
				Directory.Move( root, root + ".aside" );
				// Without this the manager that already read the real folder would keep its list,
				// and the game would not see the empty folder.
				ReadProfilesAgain();
			}

			public void Dispose()
			{
				// The game may create the folder again for a profile the test adds; it and
				// everything in it are deleted first, because the player's folder can only move
				// back to a free name.
				if( Directory.Exists( root ) )
					Directory.Delete( root, true );
				Directory.Move( root + ".aside", root );
				ReadProfilesAgain();
				config.Dispose();
			}

			static void ReadProfilesAgain()
			{
				// Sets the non-public static _instance of HOUserProfileManager to null through
				// reflection, dropping the manager built earlier so the game reads its profiles
				// again on next use.
				typeof( HOUserProfileManager ).GetField( "_instance", BindingFlags.Static | BindingFlags.NonPublic ).SetValue( null, null );
			}
		}

		/// <summary>The profiles as the game reads them when it starts again.</summary>
		sealed class RestartedProfiles : HOUserProfileManager
		{
		}

		/// <summary>
		/// Every test ends through here in finally, so the app is told to exit and run even when an
		/// assertion failed.
		/// </summary>
		static void Exit( GameEngineApp app )
		{
			app.SetNeedExit();
			app.Run();
		}

		/// <summary>
		/// Down and up together, then one frame, so the key's effect is in place before the caller
		/// looks; tests that wait for animations add Frames themselves.
		/// </summary>
		static void Key( GameEngineApp app, EKeys key )
		{
			app.DoKeyDown( new KeyEvent( key ) );
			app.DoKeyUp( new KeyEvent( key ) );
			Frames( app, 1 );
		}

		/// <summary>
		/// Characters go in as key presses, the way a text box receives typing, all within one
		/// frame; "MenuTest A" is ten presses followed by a single frame.
		/// </summary>
		static void Type( GameEngineApp app, string text )
		{
			foreach( char c in text )
				app.DoKeyPress( new KeyPressEvent( c ) );
			Frames( app, 1 );
		}

		/// <summary>A left click at a point of a control (0..1 across it).</summary>
		static void ClickAt( GameEngineApp app, Control control, float x, float y )
		{
			// A missing control fails here with a clear assertion rather than a null reference
			// inside LocalToScreen.
			Assert.NotNull( control );
			// x and y are local to the control, so 0.25, 0.5 is a quarter of the way across at
			// half its height; the option sliders are set this way.
			app.DoMouseMove( control.LocalToScreen( new Vec2( x, y ) ) );
			app.DoMouseDown( EMouseButtons.Left );
			app.DoMouseUp( EMouseButtons.Left );
			Frames( app, 1 );
		}

		static void ClickItem( GameEngineApp app, ListBox list, string item )
		{
			// The row is hit by position, counted from the list's top edge at one default font
			// height per row; with a height of 0.03, index 2 aims 0.075 below Top, the middle of
			// the third row, just inside the left edge.
			int index = list.Items.IndexOf( item );
			Assert.NotEqual( -1, index );
			float itemHeight = app.ScreenGuiRenderer.DefaultFont.Height;
			Rect rect = list.GetScreenRectangle();
			app.DoMouseMove( new Vec2( rect.Left + 0.01f, rect.Top + ( index + 0.5f ) * itemHeight ) );
			app.DoMouseDown( EMouseButtons.Left );
			app.DoMouseUp( EMouseButtons.Left );
			Frames( app, 1 );
			// Confirms the row under the mouse was the wanted one, which also catches a row height
			// that differs from the font height.
			Assert.Equal( item, list.SelectedItem );
		}

		static HOMainMenuWindow MainMenu( GameEngineApp app )
		{
			// Null when no main menu is open; tests assert that after a level starts.
			return Find<HOMainMenuWindow>( app.ControlManager );
		}

		static void OpenFromMainMenu( GameEngineApp app, string button )
		{
			// Buttons are found by their path inside the main menu layout, so callers pass only
			// the button's own name, such as "Profile" or "NewGame".
			Click( app, MainMenu( app ).Controls[ "HOMainMenu\\" + button ] );
		}

		static ProfileSelect OpenProfiles( GameEngineApp app )
		{
			OpenFromMainMenu( app, "Profile" );
			ProfileSelect select = Find<ProfileSelect>( app.ControlManager );
			Assert.NotNull( select );
			return select;
		}

		static void AddProfile( GameEngineApp app, string name )
		{
			ProfileSelect select = OpenProfiles( app );
			Click( app, select.Controls[ "ProfileSelect\\AddProfile" ] );
			Type( app, name );
			// The add dialog opens as a child of the selection window, so it is looked up there.
			Click( app, Find<ProfileAdd>( select ).Controls[ "ProfileAdd\\OK" ] );
			Frames( app, 1 );
			// A successful add closes the whole profile selection, not just the add dialog; a
			// refused name would leave it open and fail here.
			Assert.Null( Find<ProfileSelect>( app.ControlManager ) );
		}

		static void UseNewProfile( string name )
		{
			// Makes the profile through the manager without the menus, for tests that only need
			// one to exist before the app starts.
			HOUserProfileManager.Instance.CreateUserProfile( name );
		}

		/// <summary>New game, the newspaper's Start, a mode flag: Level1 and its level window.</summary>
		static HiddenObjectGameWindow NewGame( GameEngineApp app, string flag )
		{
			// Needs a current profile; with none, the main menu opens the add dialog instead and
			// the newspaper lookup finds nothing.
			OpenFromMainMenu( app, "NewGame" );
			NewspaperWindow newspaper = Find<NewspaperWindow>( app.ControlManager );
			Click( app, newspaper.Controls[ "HONewspaper\\Start" ] );
			// The mode choice opens inside the newspaper window; flag is a button name such as
			// FlagEasy or FlagNormal.
			HOSelectModeWindow mode = Find<HOSelectModeWindow>( newspaper );
			Click( app, mode.Controls[ "HOSelectMode\\" + flag ] );
			// Two frames let the level load and its window appear; the result is null if it has
			// not, which callers check.
			Frames( app, 2 );
			return Level( app );
		}

		static HiddenObjectGameWindow Level( GameEngineApp app )
		{
			// Null when no level is running, which tests use to see that a level has closed.
			return app.GetGameWindow<HiddenObjectGameWindow>();
		}

		static HOMenuWindow OpenLevelMenu( GameEngineApp app )
		{
			// Escape in a running level opens its menu as a child of the level window.
			Key( app, EKeys.Escape );
			HOMenuWindow menu = Find<HOMenuWindow>( Level( app ) );
			Assert.NotNull( menu );
			return menu;
		}

		static string ProfileFile( string fileName )
		{
			// The current profile's files, such as its saves and user.info, lie in its own
			// directory, so a current profile must exist.
			return Path.Combine( HOUserProfileManager.Instance.CurentUserProfile.DirectoryPath, fileName );
		}

		[Fact]
		public void ProfilesAreAddedRenamedDeletedChosenAndKeptAfterARestart()
		{
			// The profiles the test adds are removed afterwards and the player's current one made
			// current again.
			using( new ProfileSandbox() )
			{
				GameEngineApp app = StartToMainMenu();
				try
				{
					AddProfile( app, "MenuTest A" );
					AddProfile( app, "MenuTest B" );
					// The new profile is the current one on disk, the one before it no longer.
					RestartedProfiles restarted = new RestartedProfiles();
					Assert.True( restarted.GetUserProfile( "MenuTest B" ).Current );
					Assert.False( restarted.GetUserProfile( "MenuTest A" ).Current );

					// A name that exists, in any case, is refused and the add dialog stays open.
					ProfileSelect select = OpenProfiles( app );
					Click( app, select.Controls[ "ProfileSelect\\AddProfile" ] );
					ProfileAdd add = Find<ProfileAdd>( select );
					// Lower case on purpose: the existing "MenuTest A" differs only in case and
					// must still count as taken.
					Type( app, "menutest a" );
					Click( app, add.Controls[ "ProfileAdd\\OK" ] );
					// The refusal is a ProfileExist box inside the add dialog; closing it must
					// leave the add dialog open for another name.
					Click( app, Find<ProfileExist>( add ).Controls[ "ProfileExist\\OK" ] );
					Assert.Null( Find<ProfileExist>( add ) );
					// Cancel drops the refused name, so nothing is added.
					Click( app, add.Controls[ "ProfileAdd\\Cancel" ] );
					Frames( app, 1 );

					select = OpenProfiles( app );
					ListBox list = (ListBox)select.Controls[ "ProfileSelect\\Profiles" ];
					// The profile added last is the one chosen when the list opens.
					Assert.Equal( "MenuTest B", list.SelectedItem );
					ClickItem( app, list, "MenuTest A" );
					Click( app, select.Controls[ "ProfileSelect\\RenameProfile" ] );
					// The rename box starts with the old name, so ten Backspaces, one per
					// character of "MenuTest A", empty it before the new name is typed.
					for( int n = 0; n < "MenuTest A".Length; n++ )
						Key( app, EKeys.Backspace );
					Type( app, "MenuTest C" );
					Click( app, Find<ProfileRename>( select ).Controls[ "ProfileRename\\OK" ] );
					Frames( app, 1 );
					Assert.Contains( "MenuTest C", list.Items );
					Assert.DoesNotContain( "MenuTest A", list.Items );
					// Renaming another profile leaves the current one chosen.
					Assert.Equal( "MenuTest B", list.SelectedItem );
					Assert.Equal( "MenuTest B", HOUserProfileManager.CurrentUserName );

					// The current profile B is deleted through a ProfileDelete confirmation, and
					// the list drops it at once.
					ClickItem( app, list, "MenuTest B" );
					Click( app, select.Controls[ "ProfileSelect\\DeleteProfile" ] );
					Click( app, Find<ProfileDelete>( select ).Controls[ "ProfileDelete\\OK" ] );
					Frames( app, 1 );
					Assert.DoesNotContain( "MenuTest B", list.Items );

					ClickItem( app, list, "MenuTest C" );
					// OK makes the chosen profile current and closes the selection.
					Click( app, select.Controls[ "ProfileSelect\\OK" ] );
					Assert.Equal( "MenuTest C", HOUserProfileManager.CurrentUserName );

					// Read again as at a new start: only C of the test's profiles remains, it is
					// current, and its folder holds a user.info file.
					restarted = new RestartedProfiles();
					Assert.Contains( "MenuTest C", restarted.UserProfiles );
					Assert.DoesNotContain( "MenuTest A", restarted.UserProfiles );
					Assert.DoesNotContain( "MenuTest B", restarted.UserProfiles );
					Assert.Equal( "MenuTest C", restarted.CurentUserProfile.Name );
					Assert.True( File.Exists( Path.Combine( restarted.CurentUserProfile.DirectoryPath, "user.info" ) ) );
				}
				finally
				{
					Exit( app );
				}
			}
		}

		[Fact]
		public void DeletingTheCurrentProfileMakesAnotherOneCurrentAlsoAfterARestart()
		{
			using( new ProfileSandbox() )
			{
				// Made without the menus and without starting the app, so only the manager is
				// exercised.
				UseNewProfile( "MenuTest X" );
				UseNewProfile( "MenuTest Y" );
				UseNewProfile( "MenuTest Z" );
				// Whichever profile is current once Z is gone must be flagged Current and must be
				// the one a fresh read finds current, so the choice was written out.
				HOUserProfileManager.Instance.DeleteUserProfile( "MenuTest Z" );
				HOUserProfile current = HOUserProfileManager.Instance.CurentUserProfile;
				Assert.NotNull( current );
				Assert.True( current.Current );
				Assert.Equal( current.Name, new RestartedProfiles().CurentUserProfile.Name );
			}
		}

		[Fact]
		public void OptionsOkIsKeptAfterARestartAndQuitLeavesThemAsTheyWere()
		{
			// The static settings stay in memory across app starts within this process, so they
			// are kept here for Reset.
			float sound = GameEngineApp.SoundVolume, music = GameEngineApp.MusicVolume, gamma = GameEngineApp._Gamma;
			bool cursor = GameEngineApp.ShowRealSystemCursor;
			// Only the configuration is sandboxed; what OK writes lands in a file that is removed
			// afterwards.
			using( new ConfigSandbox() )
			{
				GameEngineApp app = StartToMainMenu();
				// The resolution at start, used both to restore it and to check that a different
				// one was chosen.
				Vec2i oldMode = app.VideoMode;
				// The values as they were before the test.
				void Reset()
				{
					GameEngineApp.SoundVolume = sound;
					GameEngineApp.MusicVolume = music;
					GameEngineApp._Gamma = gamma;
					GameEngineApp.ShowRealSystemCursor = cursor;
					app.EasyMode = false;
					app.VideoMode = oldMode;
					app.FullScreen = false;
				}
				try
				{
					OpenFromMainMenu( app, "Options" );
					Control options = Find<HOOptionsWindow>( app.ControlManager ).Controls[ "HOOptions" ];
					// A click a quarter of the way along the slider sets the sound volume to 0.25,
					// checked after the restart to two decimal places.
					ClickAt( app, options.Controls[ "SoundVolume" ], 0.25f, 0.5f );
					// The slider's thumb stands at its value.
					Control thumb = options.Controls[ "SoundVolume\\Bar" ];
					// The thumb's centre, taken back into the slider's local 0..1 range, must fall
					// between 0.2 and 0.3, around the clicked 0.25.
					Assert.InRange( options.Controls[ "SoundVolume" ].ScreenToLocal( thumb.GetScreenRectangle().GetCenter() ).X, .2f, .3f );
					ClickAt( app, options.Controls[ "MusicVolume" ], 0.75f, 0.5f );
					Click( app, options.Controls[ "EasyMode" ] );
					Click( app, options.Controls[ "SystemCursor" ] );
					// Clicking the combo box changes its selection; the new item, such as
					// "1024x768", is the mode the restart must apply.
					ComboBox resolution = (ComboBox)options.Controls[ "ScreenResolution" ];
					Click( app, resolution );
					string mode = (string)resolution.SelectedItem;
					// Full screen and a new resolution chosen together: both are applied.
					Click( app, options.Controls[ "FullScreen" ] );
					// Without a GPU that has its own post effects, gamma takes their place.
					Assert.False( options.Controls[ "PostEffects" ].Visible );
					// Gamma clicked at 0.6 across the slider reads back as 1.4 after the restart.
					ClickAt( app, options.Controls[ "GammaControl" ], 0.6f, 0.5f );
					// OK writes the options and closes the window.
					Click( app, options.Controls[ "Ok" ] );
					Frames( app, 1 );
					Assert.Null( Find<HOOptionsWindow>( app.ControlManager ) );

					// The program ends and starts again: what it had in memory is gone.
					Exit( app );
					// Reset runs between exit and start, so each value checked after the restart
					// can only come from the configuration OK wrote.
					Reset();
					app = StartToMainMenu();
					Assert.Equal( 0.25f, GameEngineApp.SoundVolume, 2 );
					Assert.Equal( 0.75f, GameEngineApp.MusicVolume, 2 );
					Assert.Equal( 1.4f, GameEngineApp._Gamma, 2 );
					Assert.True( app.EasyMode );
					// The cursor checkbox was clicked once, so the setting must be the opposite of
					// what it was at the start.
					Assert.Equal( !cursor, GameEngineApp.ShowRealSystemCursor );
					Assert.Equal( mode, string.Format( "{0}x{1}", app.VideoMode.X, app.VideoMode.Y ) );
					// Also proves the combo box click picked a different mode from the one already
					// in use.
					Assert.NotEqual( oldMode, app.VideoMode );
					Assert.True( app.FullScreen );

					OpenFromMainMenu( app, "Options" );
					options = Find<HOOptionsWindow>( app.ControlManager ).Controls[ "HOOptions" ];
					Assert.True( ( (CheckBox)options.Controls[ "EasyMode" ] ).Checked );
					// These changes, 0.9 for sound and gamma and both checkboxes toggled back, are
					// all to be discarded by Quit.
					ClickAt( app, options.Controls[ "SoundVolume" ], 0.9f, 0.5f );
					ClickAt( app, options.Controls[ "GammaControl" ], 0.9f, 0.5f );
					Click( app, options.Controls[ "EasyMode" ] );
					Click( app, options.Controls[ "SystemCursor" ] );
					Click( app, options.Controls[ "Quit" ] );
					Frames( app, 1 );
					Assert.Null( Find<HOOptionsWindow>( app.ControlManager ) );
					Exit( app );
					// Started again without Reset; the values must still be those the first OK
					// saved.
					app = StartToMainMenu();
					Assert.Equal( 0.25f, GameEngineApp.SoundVolume, 2 );
					Assert.Equal( 1.4f, GameEngineApp._Gamma, 2 );
					Assert.True( app.EasyMode );
					Assert.Equal( !cursor, GameEngineApp.ShowRealSystemCursor );
				}
				finally
				{
					// Puts the player's values back in memory before the final exit; the
					// configuration sandbox then restores their file.
					Reset();
					Exit( app );
				}
			}
		}

		[Fact]
		public void F3InALevelFinishesItOnlyWithTheCheatsOnInTheUsersConfiguration()
		{
			// The profile sandbox also sets the configuration aside, so the file written below
			// replaces nothing of the player's.
			using( new ProfileSandbox() )
			{
				// NewGame needs a current profile; without one it would open the add dialog
				// instead.
				UseNewProfile( "MenuTest Cheats" );
				GameEngineApp app = StartToMainMenu();
				try
				{
					NewGame( app, "FlagNormal" );
					Key( app, EKeys.F3 );
					// Fifty frames give the level time to end had F3 worked; with cheats off no
					// statistics window may appear.
					Frames( app, 50 );
					Assert.Null( Find<HOStatisticsWindow>( Level( app ) ) );
					Exit( app );

					// Written between runs so the next start reads it: a Game section with a
					// cheats entry.
					File.WriteAllText( ConfigSandbox.FilePath, "Game\n{\n\tcheats = true\n}\n" );
					app = StartToMainMenu();
					NewGame( app, "FlagNormal" );
					Key( app, EKeys.F3 );
					Frames( app, 50 );
					Assert.NotNull( Find<HOStatisticsWindow>( Level( app ) ) );
				}
				finally
				{
					Exit( app );
					// The cheats off again, for the tests after this one.
					File.WriteAllText( ConfigSandbox.FilePath, "Game\n{\n\tcheats = false\n}\n" );
					Exit( StartToMainMenu() );
				}
			}
		}

		[Fact]
		public void HelpAndAboutOpenAndClose()
		{
			GameEngineApp app = StartToMainMenu();
			try
			{
				OpenFromMainMenu( app, "Help" );
				HOHelpWindow help = Find<HOHelpWindow>( app.ControlManager );
				// The help layout depends on the screen's shape: wider than 4:3, as 16:9 at about
				// 1.78, uses HOHelp, while 4:3 itself at 1.333 or narrower uses HOHelpSmall.
				string layout = app.ScreenGuiRenderer.AspectRatio > 4f / 3f ? "HOHelp" : "HOHelpSmall";
				Click( app, help.Controls[ layout + "\\ExitButton" ] );
				Frames( app, 1 );
				Assert.Null( Find<HOHelpWindow>( app.ControlManager ) );
				OpenFromMainMenu( app, "Help" );
				// Escape closes help as well; Key already runs a frame, so no extra Frames is
				// needed.
				Key( app, EKeys.Escape );
				Assert.Null( Find<HOHelpWindow>( app.ControlManager ) );

				OpenFromMainMenu( app, "About" );
				AboutWindow about = Find<AboutWindow>( app.ControlManager );
				// The About window shows the engine's version string exactly.
				Assert.Equal( EngineVersionInformation.Version, about.Controls[ "AboutWindow\\Version" ].Text );
				Click( app, about.Controls[ "AboutWindow\\Quit" ] );
				Frames( app, 1 );
				Assert.Null( Find<AboutWindow>( app.ControlManager ) );
			}
			finally
			{
				Exit( app );
			}
		}

		[Fact]
		public void NewGameAsksForAProfileFirstThenGoesThroughTheNewspaperAndTheModeToLevel1()
		{
			// The profiles folder is empty, as at a first start, so there is no current profile.
			using( new NoProfiles() )
			{
				GameEngineApp app = StartToMainMenu();
				try
				{
					OpenFromMainMenu( app, "NewGame" );
					// With no profile, New game stops short of the newspaper and asks for a name
					// first.
					Assert.Null( Find<NewspaperWindow>( app.ControlManager ) );
					ProfileAdd add = Find<ProfileAdd>( app.ControlManager );
					Type( app, "MenuTest New" );
					Click( app, add.Controls[ "ProfileAdd\\OK" ] );
					Frames( app, 1 );
					// The profile made from that first dialog becomes current, so NewGame can then
					// pass through the newspaper.
					Assert.Equal( "MenuTest New", HOUserProfileManager.Instance.CurentUserProfile.Name );

					// The easy flag reaches the map: Level1 runs in easy mode and the main menu is
					// gone.
					HiddenObjectGameWindow level = NewGame( app, "FlagEasy" );
					Assert.NotNull( level );
					Assert.Equal( "Level1", GameMap.Instance.Name );
					Assert.True( GameMap.Instance.EasyMode );
					Assert.Null( MainMenu( app ) );

					// Back to the main menu directly; a second new game with the normal flag must
					// turn easy mode off.
					HOMainMenuWindow.ReturnToMainMenu();
					Frames( app, 1 );
					level = NewGame( app, "FlagNormal" );
					Assert.NotNull( level );
					Assert.False( GameMap.Instance.EasyMode );
				}
				finally
				{
					Exit( app );
				}
			}
		}

		[Fact]
		public void InALevelPauseStopsTheClockAndEscapeOpensTheLevelMenu()
		{
			using( new ProfileSandbox() )
			{
				UseNewProfile( "MenuTest Menu" );
				GameEngineApp app = StartToMainMenu();
				try
				{
					HiddenObjectGameWindow level = NewGame( app, "FlagNormal" );

					// Space toggles the pause window; while it is open the level's clock stands
					// still for ten frames.
					Key( app, EKeys.Space );
					Assert.NotNull( Find<HOPauseWindow>( level ) );
					float time = GameMap.Instance.Time;
					Frames( app, 10 );
					Assert.Equal( time, GameMap.Instance.Time );
					Key( app, EKeys.Space );
					Frames( app, 10 );
					Assert.Null( Find<HOPauseWindow>( level ) );
					Assert.True( GameMap.Instance.Time > time );

					// The HUD's pause button opens the same window, and a click anywhere on it
					// closes it.
					Click( app, level.Controls[ "HUD\\Panel\\Pause" ] );
					Assert.NotNull( Find<HOPauseWindow>( level ) );
					Click( app, Find<HOPauseWindow>( level ) );
					Frames( app, 1 );
					Assert.Null( Find<HOPauseWindow>( level ) );

					HOMenuWindow menu = OpenLevelMenu( app );
					// The level menu stops the clock as well.
					time = GameMap.Instance.Time;
					Frames( app, 10 );
					Assert.Equal( time, GameMap.Instance.Time );
					// Each window the menu opens closes by its own button.
					string[] windows = { "Pause", "HOPause", "Options", "HOOptions\\Quit", "Help", "HOHelpSmall\\ExitButton",
						"Load", "HOLoadLevel\\Quit", "Save", "HOSaveLevel\\Quit" };
					// The array holds pairs: a menu button and the path, inside the window it
					// opens, of that window's close button. Each window opens as the menu's second
					// control, so Controls goes from 1 to 2 and back to 1; the step of 2 walks the
					// pairs.
					for( int n = 0; n < windows.Length; n += 2 )
					{
						Click( app, menu.Controls[ "HOMenu\\" + windows[ n ] ] );
						Assert.Equal( 2, menu.Controls.Count );
						Click( app, menu.Controls[ 1 ].Controls[ windows[ n + 1 ] ] );
						Frames( app, 1 );
						Assert.Equal( 1, menu.Controls.Count );
					}
					// Continue closes the menu, and the clock runs again.
					Click( app, menu.Controls[ "HOMenu\\Continue" ] );
					Frames( app, 10 );
					Assert.Null( Find<HOMenuWindow>( level ) );
					Assert.True( GameMap.Instance.Time > time );

					// The HUD's menu button opens the same menu, and its MainMenu button ends the
					// level.
					Click( app, level.Controls[ "HUD\\Panel\\Menu" ] );
					Click( app, Find<HOMenuWindow>( level ).Controls[ "HOMenu\\MainMenu" ] );
					Frames( app, 1 );
					Assert.NotNull( MainMenu( app ) );
					Assert.Null( Level( app ) );
				}
				finally
				{
					Exit( app );
				}
			}
		}

		[Fact]
		public void SaveAsksBeforeItOverwritesAndLoadRestoresTheLevel()
		{
			using( new ProfileSandbox() )
			{
				UseNewProfile( "MenuTest Saves" );
				GameEngineApp app = StartToMainMenu();
				try
				{
					NewGame( app, "FlagNormal" );
					// Level state that must survive a save and a load: progress, a note and an
					// inventory message.
					GameMap.Instance.ProgressTotal = 10;
					GameMap.Instance.ProgressCurrent = 3;
					GameMap.Instance.AddNote( "task1", "Find the key", 0.03f, new ColorValue( 1, 1, 1 ) );
					// The message adds an inventory item, looked for as an InvertoryItem after the
					// load.
					GameMap.Instance.AddScreenMessage( "inv_add:Key.png" );
					Frames( app, 2 );

					Click( app, OpenLevelMenu( app ).Controls[ "HOMenu\\Save" ] );
					// An empty slot saves at once without asking: the save window closes,
					// Slot1.world is written to the profile folder and user.info names it.
					Click( app, Find<HOSaveWindow>( Level( app ) ).Controls[ "HOSaveLevel\\Slot1" ] );
					Frames( app, 1 );
					Assert.Null( Find<HOSaveWindow>( Level( app ) ) );
					Assert.True( File.Exists( ProfileFile( "Slot1.world" ) ) );
					Assert.Contains( "Slot1.world", File.ReadAllText( ProfileFile( "user.info" ) ) );

					// A used slot asks first: Cancel keeps the save window, OK overwrites and closes both.
					GameMap.Instance.ProgressCurrent = 4;
					// The menu stays open after the save window closes, so it is found again
					// rather than reopened with Escape.
					HOMenuWindow menu = Find<HOMenuWindow>( Level( app ) );
					Click( app, menu.Controls[ "HOMenu\\Save" ] );
					HOSaveWindow save = Find<HOSaveWindow>( menu );
					Click( app, save.Controls[ "HOSaveLevel\\Slot1" ] );
					// The confirmation opens inside the save window; Cancel must leave the save
					// window open.
					Click( app, Find<HOConfirmSaveWindow>( save ).Controls[ "HOConfirmSave\\Cancel" ] );
					Frames( app, 1 );
					Assert.NotNull( Find<HOSaveWindow>( menu ) );
					Click( app, save.Controls[ "HOSaveLevel\\Slot1" ] );
					Click( app, Find<HOConfirmSaveWindow>( save ).Controls[ "HOConfirmSave\\OK" ] );
					Frames( app, 1 );
					Assert.Null( Find<HOSaveWindow>( menu ) );
					// SavesForSlots[0] holds Slot1, which now has the progress of 4 set before the
					// overwrite.
					Assert.Equal( 4, HOUserProfileManager.Instance.CurentUserProfile.SavesForSlots[ 0 ].ProgressCurrent );

					// Changed after the save so the load has something to undo.
					GameMap.Instance.ProgressCurrent = 7;
					GameMap.Instance.RemoveNote( "task1" );
					Click( app, menu.Controls[ "HOMenu\\Load" ] );
					HOLoadWindow load = Find<HOLoadWindow>( menu );
					// Slot2 has no save, so its button is disabled.
					Assert.False( load.Controls[ "HOLoadLevel\\Slot2" ].Enable );
					Click( app, load.Controls[ "HOLoadLevel\\Slot1" ] );
					// Three frames let Level1 reload from Slot1; the menu must be gone afterwards.
					Frames( app, 3 );
					Assert.Equal( "Level1", GameMap.Instance.Name );
					Assert.Equal( 4, GameMap.Instance.ProgressCurrent );
					Assert.True( GameMap.Instance.notesList.ContainsKey( "task1" ) );
					Assert.NotNull( Find<InvertoryItem>( Level( app ) ) );
					Assert.Null( Find<HOMenuWindow>( Level( app ) ) );
				}
				finally
				{
					Exit( app );
				}
			}
		}

		[Fact]
		public void ContinueLoadsTheAutosaveOfTheLevelLeftOrOpensTheMap()
		{
			using( new ProfileSandbox() )
			{
				UseNewProfile( "MenuTest Continue" );
				GameEngineApp app = StartToMainMenu();
				try
				{
					NewGame( app, "FlagNormal" );
					GameMap.Instance.ProgressCurrent = 2;
					// Leaving the level for the main menu writes an autosave into the profile
					// folder.
					Click( app, OpenLevelMenu( app ).Controls[ "HOMenu\\MainMenu" ] );
					Frames( app, 1 );
					Assert.True( File.Exists( ProfileFile( "autosave.world" ) ) );

					OpenFromMainMenu( app, "Continue" );
					// Continue asks first; Cancel skips the autosave and opens the map instead.
					Click( app, Find<HOConfirmContinueWindow>( app.ControlManager ).Controls[ "HOConfirmContinue\\Cancel" ] );
					Frames( app, 1 );
					Assert.NotNull( Find<HOMapWindow>( app.ControlManager ) );
					Click( app, Find<HOMapWindow>( app.ControlManager ).Controls[ "HOMap\\Quit" ] );
					Frames( app, 1 );

					OpenFromMainMenu( app, "Continue" );
					// OK loads the autosave: Level1 again, with progress 2 as it was left.
					Click( app, Find<HOConfirmContinueWindow>( app.ControlManager ).Controls[ "HOConfirmContinue\\OK" ] );
					Frames( app, 2 );
					Assert.NotNull( Level( app ) );
					Assert.Equal( "Level1", GameMap.Instance.Name );
					Assert.Equal( 2, GameMap.Instance.ProgressCurrent );
				}
				finally
				{
					Exit( app );
				}
			}
		}

		[Fact]
		public void TheEndOfALevelShowsItsStatisticsAndTheMapStartsTheNextLevel()
		{
			using( new ProfileSandbox() )
			{
				UseNewProfile( "MenuTest Levels" );
				GameEngineApp app = StartToMainMenu();
				try
				{
					NewGame( app, "FlagNormal" );
					// All parts found, 125 seconds and six hints, then the level's end is run
					// through the console.
					GameMap.Instance.ProgressTotal = 5;
					GameMap.Instance.ProgressCurrent = 5;
					GameMap.Instance.Time = 125;
					GameMap.Instance.HelpUsed = 6;
					EngineConsole.Instance.ExecuteString( "LevelFinished" );
					// Fifty frames for the end of the level to reach the statistics window.
					Frames( app, 50 );

					HOStatisticsWindow statistics = Find<HOStatisticsWindow>( Level( app ) );
					Assert.NotNull( statistics );
					// SavesForStatistics[0] is taken as Level1's record.
					SaveInfo record = HOUserProfileManager.Instance.CurentUserProfile.SavesForStatistics[ 0 ];
					Assert.Equal( "Level1", record.MapName );
					Assert.True( record.IsPassed );
					// Minutes are fixed at 2 and the seconds are ProgressTime minus 120, so 125
					// seconds shows as 2:05; the time is read from the record, because frames ran
					// after it was set.
					Assert.Equal( string.Format( "2:{0:00}", (int)record.ProgressTime - 120 ), statistics.Controls[ "HOStatistics\\Time" ].Text );
					Assert.Equal( "6", statistics.Controls[ "HOStatistics\\Hints" ].Text );
					// For these figures the record holds the gold cup and silver medal images, and
					// the medal is written into user.info.
					Assert.Equal( "Kybok-Gold.png", record.Kubok );
					Assert.Equal( "Medal-Silver.png", record.Medal );
					Assert.Contains( "Medal-Silver.png", File.ReadAllText( ProfileFile( "user.info" ) ) );

					// Next opens the map inside the level; finishing Level1 enables Level2 but not
					// Level3.
					Click( app, statistics.Controls[ "HOStatistics\\Next" ] );
					Control map = Find<HOMapWindow>( Level( app ) ).Controls[ "HOMap" ];
					Assert.True( map.Controls[ "Level1" ].Enable );
					Assert.True( map.Controls[ "Level2" ].Enable );
					Assert.False( map.Controls[ "Level3" ].Enable );
					Click( app, map.Controls[ "Level2" ] );
					Frames( app, 2 );
					Assert.Equal( "Level2", GameMap.Instance.Name );
					Assert.NotNull( Level( app ) );
					Assert.Null( Find<HOMapWindow>( app.ControlManager ) );
				}
				finally
				{
					Exit( app );
				}
			}
		}

		[Fact]
		public void TheEndVideoReturnsToTheMainMenuAndTheSurveyExits()
		{
			using( new ProfileSandbox() )
			{
				UseNewProfile( "MenuTest End" );
				GameEngineApp app = StartToMainMenu();
				try
				{
					NewGame( app, "FlagNormal" );
					// What the last level runs at its end.
					EngineConsole.Instance.ExecuteString( "HideHUD" );
					EngineConsole.Instance.ExecuteString( "VideoWindow TheEnd.gui" );
					Frames( app, 1 );
					VideoWindow video = Find<VideoWindow>( Level( app ) );
					// The video window loads TheEnd.gui, whose content is the TheEnd control; a
					// click on the video ends the level and returns to the main menu.
					Assert.NotNull( video.Controls[ "TheEnd" ] );
					Click( app, video );
					Frames( app, 1 );
					Assert.NotNull( MainMenu( app ) );
					Assert.Null( Level( app ) );

					NewGame( app, "FlagNormal" );
					// The survey's Ok ends the program: within thirty frames the app is marked to
					// exit.
					EngineConsole.Instance.ExecuteString( "Survey" );
					Click( app, Find<HOSurveyWindow>( Level( app ) ).Controls[ "HOSurvey\\Ok" ] );
					Frames( app, 30 );
					Assert.True( app.IsNeedExit );
				}
				finally
				{
					Exit( app );
				}
			}
		}

		[Fact]
		public void EscapeInTheMainMenuAsksToExitAndCancelStays()
		{
			GameEngineApp app = StartToMainMenu();
			try
			{
				// Escape in the main menu opens the exit confirmation inside it; Cancel closes it
				// and the app keeps running.
				Key( app, EKeys.Escape );
				HOConfirmExitWindow confirm = Find<HOConfirmExitWindow>( MainMenu( app ) );
				Click( app, confirm.Controls[ "HOConfirmExit\\Cancel" ] );
				Frames( app, 30 );
				Assert.Null( Find<HOConfirmExitWindow>( MainMenu( app ) ) );
				Assert.False( app.IsNeedExit );

				Key( app, EKeys.Escape );
				// OK on the confirmation marks the app to exit within thirty frames.
				Click( app, Find<HOConfirmExitWindow>( MainMenu( app ) ).Controls[ "HOConfirmExit\\OK" ] );
				Frames( app, 30 );
				Assert.True( app.IsNeedExit );
			}
			finally
			{
				Exit( app );
			}
		}
	}
}
