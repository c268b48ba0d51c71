/*
 * Loads real levels through the game's start-up path and checks the level screen's HUD against
 * what a level sends it: GameMap calls, screen messages such as "inv_add:" or "counter_update:",
 * console commands and clicks. Each test starts the application with LoadLevel, which also keeps
 * it in the app field so Dispose can end it. Time is driven by hand: Seconds and RealSeconds feed
 * DoTick, and the tests wait a set number of frames between sending a message and checking its
 * effect. Several tests save the world, load it again with SaveAndLoad, and check the same HUD
 * state on the fresh objects.
 */
using System;
using System.IO;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;
using GameCommon;
using GameEntities;
using Game;
using Xunit;

namespace Tests.Game
{
	/// <summary>The level screen: a level loaded as the game loads it, driven by what a level sends.</summary>
	public class HudTests : IDisposable
	{
		/// <summary>
		/// Set only by LoadLevel. The tests declare a local with the same name, but the field still
		/// holds the application for Dispose.
		/// </summary>
		GameEngineApp app;

		/// <summary>The program ends after each test, passed or failed.</summary>
		public void Dispose()
		{
			// Null when the test failed before LoadLevel started the application, so there is
			// nothing to end.
			if( app != null )
			{
				// The mode for new levels is kept by the configuration, past this program: normal again for the tests after.
				app.EasyMode = false;
				// Set before Run, EngineApp.Run skips its loop because needExit is already true.
				app.SetNeedExit();
				// As EngineApp.Run is written, this goes straight to Destroy: the screen controls
				// are detached, OnDestroy runs, the configuration is saved (with EasyMode already
				// reset) and any window is disposed.
				app.Run();
			}
		}

		/// <summary>
		/// The path shared by every test. It starts at the main menu, asks for the map under
		/// Maps\&lt;level&gt;\Map.map, waits three frames and then requires both a GameMap and a
		/// HUD.
		/// </summary>
		GameEngineApp LoadLevel( string level )
		{
			// Assigned to the field, not to a local, so the application is ended even if the
			// assertions below fail.
			app = StartTests.StartToMainMenu();
			app.SetNeedMapLoad( "Maps\\" + level + "\\Map.map" );
			// The map load is only requested on the line above. The test assumes it finishes
			// within these three frames.
			StartTests.Frames( app, 3 );
			Assert.NotNull( GameMap.Instance );
			Assert.NotNull( Hud( app ) );
			return app;
		}

		internal static HiddenObjectGameWindow Window( GameEngineApp app )
		{
			// The level's window is searched for in the application's control tree. It is null
			// when no level screen is open.
			return StartTests.Find<HiddenObjectGameWindow>( app.ControlManager );
		}

		internal static Control Hud( GameEngineApp app )
		{
			HiddenObjectGameWindow window = Window( app );
			// Returns null when there is no window, so LoadLevel's NotNull assertion fails cleanly
			// instead of throwing.
			return window != null ? window.hudControl : null;
		}

		/// <summary>Ticks of a second each: the level clock runs on them.</summary>
		static void Seconds( GameEngineApp app, int count )
		{
			// With TimeScale at 1, each DoTick(1) moves the application's time one second. For
			// example, Seconds(app, 65) gives the 65 seconds that the progress test expects to
			// show as "01:05".
			for( int n = 0; n < count; n++ )
				app.DoTick( 1 );
		}

		/// <summary>Frames as long as they take: the entities (timers, fades) tick by the real time.</summary>
		static void RealSeconds( GameEngineApp app, float seconds )
		{
			// Twenty 50 ms steps per second, each ticking 0.05. For seconds = 1 this runs 20
			// iterations, so about one second passes both on the wall clock and in the
			// application's time.
			for( int n = 0; n < seconds * 20; n++ )
			{
				System.Threading.Thread.Sleep( 50 );
				app.DoTick( .05f );
			}
		}

		/// <summary>An object of the level, in front of the camera of a level without a camera curve.</summary>
		static HOCollected CreateObject( string name, Vec3 position )
		{
			// Created under the current Map and named before PostCreate, as the other entities
			// made in these tests are.
			HOCollected obj = (HOCollected)Entities.Instance.Create( "HOCollected", Map.Instance );
			obj.Name = name;
			obj.Position = position;
			obj.PostCreate();
			return obj;
		}

		static void SaveAndLoad( GameEngineApp app )
		{
			// A fixed name in the temp folder. The file is removed once the load has had its
			// frames.
			string file = Path.Combine( Path.GetTempPath(), "HudTests.world" );
			Assert.True( app.WorldSave( file ) );
			app.SetNeedWorldLoad( file );
			// The world load is only requested. The file is deleted after these frames, so the
			// load must be done by then.
			StartTests.Frames( app, 3 );
			// Callers then fetch GameMap.Instance and the HUD again, and the assertions after a
			// reload use those.
			File.Delete( file );
			Assert.NotNull( Hud( app ) );
		}

		[Fact]
		public void ALevelOpensWithItsHud()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			Control hud = Hud( app );
			Assert.Equal( "HUD", hud.Name );
			// Controls are found by backslash-separated paths below the HUD, for example
			// "Panel\SkipButton".
			Assert.IsType<ExtraButton>( hud.Controls[ "Panel\\SkipButton" ] );
			Assert.IsType<TextBox>( hud.Controls[ "CutScene\\Message" ] );
			Assert.NotNull( StartTests.Find<NoteList>( hud ) );
		}

		[Fact]
		public void NotesAreStruckRemovedAndKeptBySaveAndLoad()
		{
			// A map with no logic assembly (there is no Level9), so only these notes are on the list.
			GameEngineApp app = LoadLevel( "Level9" );
			GameMap map = GameMap.Instance;
			// Notes are added under keys. The prefix-based calls below select on the first letter
			// of these keys.
			map.AddNote( "a1", "Find the key", .02f, new ColorValue( 0, 0, 1 ) );
			map.AddNote( "a2", "Find the lamp", .02f, new ColorValue( 0, 0, 1 ) );
			map.AddNote( "b1", "Open the door", .02f, new ColorValue( 0, 0, 1 ) );
			map.AddNote( "b2", "Light the lamp", .02f, new ColorValue( 0, 0, 1 ) );
			StartTests.Frames( app, 40 );
			map.StrikeoutNote( "a1" );
			// Strikes out b1 and b2 together by the prefix "b". a1 was struck out one line above.
			map.StrikeoutNotes( "b" );
			map.RemoveNote( "a2" );
			StartTests.Frames( app, 80 );
			// The arrays are compared in order. After removing a2, the keys must remain a1, b1,
			// b2, in the order they were added.
			Assert.Equal( new object[] { "a1", "b1", "b2" }, new System.Collections.ArrayList( map.notesList.Keys ).ToArray() );

			SaveAndLoad( app );
			map = GameMap.Instance;
			StartTests.Frames( app, 40 );
			Assert.Equal( new object[] { "a1", "b1", "b2" }, new System.Collections.ArrayList( map.notesList.Keys ).ToArray() );
			// Strikeout survives the save and load, not just the key.
			Assert.True( ( (GameMap.ScreenNote)map.notesList[ "a1" ] ).strikeout );
			// Removes both b1 and b2 by prefix, which leaves only a1.
			map.RemoveNotes( "b" );
			StartTests.Frames( app, 80 );
			Assert.Equal( new object[] { "a1" }, new System.Collections.ArrayList( map.notesList.Keys ).ToArray() );
		}

		[Fact]
		public void InventoryItemsComeAreClickedHeldAndGo()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			GameMap map = GameMap.Instance;
			Control panel = Hud( app ).Controls[ "Panel" ];
			string clicked = null;
			// The item's fourth message field is what this event reports. An item without one
			// (Fish.png) is picked up as the cursor instead.
			map.InvertoryItemClick += delegate( GameMap m, string name ) { clicked = name; };
			map.AddScreenMessage( "inv_add:Fish.png, 17, 622" );
			// Unlike Fish.png, this item has a fourth field, meshki, which is the name the click
			// reports.
			map.AddScreenMessage( "inv_add:bags.png, 60, 630,meshki" );
			StartTests.Frames( app, 40 );
			InvertoryItem fish = panel.Controls[ "Fish.png" ] as InvertoryItem;
			Assert.NotNull( fish );

			StartTests.Click( app, panel.Controls[ "bags.png" ] );
			Assert.Equal( "meshki", clicked );
			// Clicking an item that reports a name leaves the cursor at "none".
			Assert.Equal( "none", map.Cursor );

			StartTests.Click( app, fish );
			// Clicking Fish.png makes it the held cursor. "inv_reset" below drops it again within
			// one frame.
			Assert.True( map.IsCursor( "Fish.png" ) );
			map.AddScreenMessage( "inv_reset" );
			StartTests.Frames( app, 1 );
			Assert.Equal( "none", map.Cursor );

			map.AddScreenMessage( "inv_remove:Fish.png" );
			StartTests.Frames( app, 20 );
			// Removing one item leaves the others in place.
			Assert.Null( panel.Controls[ "Fish.png" ] );
			Assert.NotNull( panel.Controls[ "bags.png" ] );

			SaveAndLoad( app );
			StartTests.Frames( app, 40 );
			// After the reload, only the remaining item is rebuilt on the panel.
			Assert.IsType<InvertoryItem>( Hud( app ).Controls[ "Panel\\bags.png" ] );
			Assert.Null( Hud( app ).Controls[ "Panel\\Fish.png" ] );
		}

		[Fact]
		public void PicturesAndCountersShowCountAndGo()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			GameMap map = GameMap.Instance;
			Control panel = Hud( app ).Controls[ "Panel" ];
			map.AddScreenMessage( "pic_add:detail.png, 84, 196" );
			// A fourth field of 3 adds a second control named without the extension (ball), whose
			// back texture is the Digit3 picture.
			map.AddScreenMessage( "pic_add:ball.png, 20, 250, 3" );
			map.AddScreenMessage( "counter_add:sword, 24, 311, 2" );
			StartTests.Frames( app, 40 );
			Assert.IsType<PicItem>( panel.Controls[ "detail.png" ] );
			Assert.Equal( "Gui\\MyGUI\\Pics\\Digit3.png", panel.Controls[ "ball" ].BackTexture.Name );
			Assert.Equal( "Gui\\MyGUI\\Pics\\Digit2.png", panel.Controls[ "sword" ].BackTexture.Name );

			map.AddScreenMessage( "counter_update:sword, 1" );
			// Two updates to the same counter within one frame: the last one, 1, is what shows.
			map.AddScreenMessage( "counter_update:ball, 2" );
			map.AddScreenMessage( "counter_update:ball, 1" );
			StartTests.Frames( app, 1 );
			Assert.Equal( "Gui\\MyGUI\\Pics\\Digit1.png", panel.Controls[ "ball" ].BackTexture.Name );

			//a save keeps the pictures and the counters as they show
			SaveAndLoad( app );
			StartTests.Frames( app, 40 );
			panel = Hud( app ).Controls[ "Panel" ];
			Assert.IsType<PicItem>( panel.Controls[ "detail.png" ] );
			Assert.IsType<PicItem>( panel.Controls[ "ball.png" ] );
			// The reload rebuilds each counter from its last count, not from the count given when
			// it was added.
			Assert.Equal( "Gui\\MyGUI\\Pics\\Digit1.png", panel.Controls[ "ball" ].BackTexture.Name );
			Assert.Equal( "Gui\\MyGUI\\Pics\\Digit1.png", panel.Controls[ "sword" ].BackTexture.Name );

			map = GameMap.Instance;
			map.AddScreenMessage( "counter_remove:sword" );
			// Removing the picture ball.png also removes its counter "ball", as the two Null
			// checks below assert.
			map.AddScreenMessage( "pic_remove:ball.png" );
			StartTests.Frames( app, 20 );
			Assert.Null( panel.Controls[ "sword" ] );
			Assert.Null( panel.Controls[ "ball.png" ] );
			// panel here is the HUD panel fetched after the reload.
			Assert.Null( panel.Controls[ "ball" ] );
			map.AddScreenMessage( "pic_remove_all" );
			StartTests.Frames( app, 20 );
			Assert.Null( panel.Controls[ "detail.png" ] );
		}

		[Fact]
		public void ProgressClockAvatarAndDialogsReachTheLevel()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			GameMap map = GameMap.Instance;
			Control hud = Hud( app );
			string closed = null;
			map.DialogClosed += delegate( GameMap m, string name ) { closed = name; };

			map.ProgressTotal = 4;
			map.ProgressCurrent = 2;
			// The bar's width is set from this message's number, 43, which the assertion below
			// checks as Size.X.
			map.AddScreenMessage( "Progress:43" );
			Seconds( app, 65 );
			Assert.Equal( 43, hud.Controls[ "Panel\\Progress" ].Size.Value.X );
			// 65 one-second ticks are displayed as 01:05, minutes and seconds.
			Assert.EndsWith( "01:05", hud.Controls[ "Panel\\Time" ].Text );

			//the big dialog, as util.Say sends it; a click closes it
			map.AddScreenMessage( "SetDisabledAvatar:Surprise" );
			map.ShowWindow( "DialogBig" );
			// The Name message sets what DialogClosed reports when the dialog is closed ("idea"
			// here).
			map.AddScreenMessage( "Name:idea" );
			map.AddScreenMessage( "Message:I have an idea." );
			StartTests.Frames( app, 15 );
			Assert.True( hud.Controls[ "Dialog" ].Visible );
			Assert.Equal( "I have an idea.", hud.Controls[ "Dialog\\Message" ].Text );
			// SetDisabledAvatar picks the avatar button's disabled picture by name.
			Assert.Equal( "Surprise", ( (Button)hud.Controls[ "Panel\\Avatar" ] ).DisableControl.Name );
			StartTests.Click( app, hud.Controls[ "Dialog" ] );
			StartTests.Frames( app, 15 );
			Assert.False( hud.Controls[ "Dialog" ].Visible );
			Assert.Equal( "idea", closed );

			//the small dialog
			map.ShowWindow( "DialogSmall" );
			map.AddScreenMessage( "Name:gear" );
			StartTests.Frames( app, 15 );
			StartTests.Click( app, hud.Controls[ "Dialog\\Close" ] );
			StartTests.Frames( app, 15 );
			Assert.Equal( "gear", closed );

			//the avatar tells the level's hint
			map.AvatarHelp = "find_parts";
			StartTests.Click( app, hud.Controls[ "Panel\\Avatar" ] );
			StartTests.Frames( app, 15 );
			Assert.True( hud.Controls[ "Dialog" ].Visible );
			// With AvatarHelp set, clicking the avatar opens the dialog under the name AvatarWin,
			// and that is also the name reported on close.
			Assert.Equal( "AvatarWin", hud.Controls[ "Dialog" ].Text );
			StartTests.Click( app, hud.Controls[ "Dialog" ] );
			StartTests.Frames( app, 15 );
			Assert.Equal( "AvatarWin", closed );

			//an NPC speaks
			map.AddScreenMessage( "NPCDialog|king1|king|Welcome!" );
			// The message's fields are split on '|'. The first one (king1) is what DialogClosed
			// reports, and the last one is the message text.
			StartTests.Frames( app, 15 );
			NPCDialogWindow npc = StartTests.Find<NPCDialogWindow>( Window( app ) );
			Assert.Equal( "Welcome!", npc.Controls[ "NPCDialog\\Message" ].Text );
			StartTests.Click( app, npc.Controls[ "NPCDialog\\Close" ] );
			StartTests.Frames( app, 15 );
			Assert.Null( StartTests.Find<NPCDialogWindow>( Window( app ) ) );
			Assert.Equal( "king1", closed );

			//a loaded level shows its progress as the bar width
			SaveAndLoad( app );
			// The bar width is checked right after SaveAndLoad, without extra frames.
			Assert.Equal( 43, Hud( app ).Controls[ "Panel\\Progress" ].Size.Value.X );
		}

		[Fact]
		public void HelpPointsAtTheNextObjectThenRecharges()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			GameMap map = GameMap.Instance;
			Control hud = Hud( app );
			HOCollected first = CreateObject( "first", new Vec3( 10, 0, 0 ) );
			HOCollected second = CreateObject( "second", new Vec3( 10, 1, 0 ) );
			// With indexes 1 and 5, the first help click marks the object with 5. Once that one is
			// collected, the next click marks the object with 1.
			first.HelpIndex = 1;
			second.HelpIndex = 5;

			StartTests.Click( app, hud.Controls[ "Panel\\Help" ] );
			Assert.NotNull( second.Help );
			// The help marker is placed at the object's position.
			Assert.Equal( second.Position, second.Help.Position );
			Assert.Null( first.Help );
			Assert.False( hud.Controls[ "Panel\\Help" ].Enable );
			Assert.True( hud.Controls[ "Panel\\HelpFade" ].Visible );
			// The button stays disabled with its fade shown, and must be usable again within these
			// 21 seconds.
			Seconds( app, 21 );
			Assert.True( hud.Controls[ "Panel\\Help" ].Enable );
			Assert.False( hud.Controls[ "Panel\\HelpFade" ].Visible );

			second.ObjectCollected();
			StartTests.Click( app, hud.Controls[ "Panel\\Help" ] );
			Assert.NotNull( first.Help );
			Seconds( app, 21 );

			//a level switches hints off: the player is told why
			string why = null;
			map.HelpDisabled += delegate( GameMap m, string name ) { why = name; };
			// From here on, a help click reports the message's name through HelpDisabled and
			// places no marker.
			map.AddScreenMessage( "help_disabled:no_help_here" );
			StartTests.Frames( app, 1 );
			// Clears the marker left by the earlier click, so the Null check below can only pass
			// if the disabled click placed none.
			first.Help = null;
			StartTests.Click( app, hud.Controls[ "Panel\\Help" ] );
			Assert.Equal( "no_help_here", why );
			Assert.Null( first.Help );
			StartTests.Frames( app, 15 );
			Assert.True( hud.Controls[ "Dialog" ].Visible );
			StartTests.Click( app, hud.Controls[ "Dialog" ] );
			// Turns hints back on. After 20 frames, a click marks the remaining object again.
			map.AddScreenMessage( "help_enabled" );
			StartTests.Frames( app, 20 );
			StartTests.Click( app, hud.Controls[ "Panel\\Help" ] );
			Assert.NotNull( first.Help );
		}

		[Fact]
		public void SkipShowsTheButtonWhichReportsToTheLevel()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			// EasyMode is reset in Dispose, because its value outlives the test through the
			// configuration.
			app.EasyMode = true;
			GameMap map = GameMap.Instance;
			Control skip = Hud( app ).Controls[ "Panel\\SkipButton" ];
			string skipped = null;
			map.Skip += delegate( GameMap m, string name ) { skipped = name; };

			Assert.False( skip.Visible );
			// The console's Skip command shows the button disabled, with the word after it (kran)
			// as the name the click reports.
			EngineConsole.Instance.ExecuteString( "Skip kran" );
			StartTests.Frames( app, 1 );
			Assert.True( skip.Visible );
			Assert.False( skip.Enable );
			// The button must become enabled within 21 one-second ticks.
			Seconds( app, 21 );
			Assert.True( skip.Enable );
			StartTests.Click( app, skip );
			Assert.Equal( "kran", skipped );

			EngineConsole.Instance.ExecuteString( "Skip hide" );
			StartTests.Frames( app, 1 );
			Assert.False( skip.Visible );
		}

		[Fact]
		public void AClickOnAnObjectReachesTheLevel()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			GameMap map = GameMap.Instance;
			HOCollected door = CreateObject( "door", new Vec3( 10, 0, 0 ) );
			// Scaled so that the centre of the screen (0.5, 0.5) lands on the object.
			door.Scale = new Vec3( 2, 2, 2 );
			int clicks = 0;
			string held = null;
			door.Click += delegate( Dynamic entity ) { clicks++; held = map.Cursor; };
			StartTests.Frames( app, 1 );

			// The mouse is moved to the centre before the press, so the click lands there.
			app.DoMouseMove( new Vec2( .5f, .5f ) );
			app.DoMouseDown( EMouseButtons.Left );
			app.DoMouseUp( EMouseButtons.Left );
			Assert.Equal( 1, clicks );

			// A disabled object receives no click, so the count stays at 1.
			door.Enabled = false;
			app.DoMouseDown( EMouseButtons.Left );
			app.DoMouseUp( EMouseButtons.Left );
			Assert.Equal( 1, clicks );

			//a held inventory item is used on the object
			door.Enabled = true;
			map.AddScreenMessage( "inv_add:Fish.png, 17, 622" );
			StartTests.Frames( app, 40 );
			StartTests.Click( app, Hud( app ).Controls[ "Panel\\Fish.png" ] );
			app.DoMouseMove( new Vec2( .5f, .5f ) );
			app.DoMouseDown( EMouseButtons.Left );
			app.DoMouseUp( EMouseButtons.Left );
			Assert.Equal( 2, clicks );
			// The cursor read inside the Click handler is the inventory item held at the moment of
			// the click.
			Assert.Equal( "Fish.png", held );
		}

		[Fact]
		public void CameraCurvesButtonsZoomAndScenes()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			GameMap map = GameMap.Instance;
			Control hud = Hud( app );

			//zoom on a level without a camera curve leaves the camera where it is
			StartTests.Click( app, hud.Controls[ "Zoom\\ZoomIn" ] );
			StartTests.Frames( app, 20 );
			// On a level without a camera curve, zooming leaves the default camera at the origin.
			Assert.Equal( Vec3.Zero, RendererWorld.Instance.DefaultCamera.Position );
			StartTests.Click( app, hud.Controls[ "Zoom\\ZoomOut" ] );
			StartTests.Frames( app, 20 );

			MapCameraCurve curve = (MapCameraCurve)Entities.Instance.Create( "MapCameraCurve", Map.Instance );
			curve.Name = "cam1";
			curve.PostCreate();
			for( int n = 0; n < 3; n++ )
			{
				MapCurvePoint point = (MapCurvePoint)Entities.Instance.Create( "MapCurvePoint", curve );
				// Three points with Time 0, 1 and 2, at y = 0, 5 and 10, which the camera buttons
				// below step between.
				point.Position = new Vec3( 0, n * 5, 0 );
				point.Time = n;
				point.PostCreate();
			}
			MapCameraCurve still = (MapCameraCurve)Entities.Instance.Create( "MapCameraCurve", Map.Instance );
			still.Name = "still";
			still.PostCreate();
			( (MapCurvePoint)Entities.Instance.Create( "MapCurvePoint", still ) ).PostCreate();

			map.AddScreenMessage( "setCamera:still" );
			StartTests.Frames( app, 1 );
			Assert.Same( still, map.CurrentMapCurve );
			Assert.False( hud.Controls[ "Camera" ].Visible );
			// The switch to cam1 is not immediate: still is current after 5 frames and cam1 after
			// 15.
			map.AddScreenMessage( "setCamera:cam1, 0.5" );
			StartTests.Frames( app, 5 );
			Assert.Same( still, map.CurrentMapCurve );
			// The Camera buttons are shown once cam1 is current, but not for the single-point
			// curve still.
			StartTests.Frames( app, 10 );
			Assert.Same( curve, map.CurrentMapCurve );
			Assert.True( hud.Controls[ "Camera" ].Visible );

			//the camera buttons move one point along the curve, and home
			map.CurrentCameraCurveTime = 0;
			// Each Right click moves the curve time by one point (0 to 1, then 1 to 2), Left moves
			// back one, and Default returns to DefaultCameraCurveTime.
			StartTests.Click( app, hud.Controls[ "Camera\\Right" ] );
			StartTests.Frames( app, 40 );
			Assert.Equal( 1, map.CurrentCameraCurveTime );
			StartTests.Click( app, hud.Controls[ "Camera\\Right" ] );
			StartTests.Frames( app, 40 );
			Assert.Equal( 2, map.CurrentCameraCurveTime );
			StartTests.Click( app, hud.Controls[ "Camera\\Left" ] );
			StartTests.Frames( app, 40 );
			Assert.Equal( 1, map.CurrentCameraCurveTime );
			StartTests.Click( app, hud.Controls[ "Camera\\Default" ] );
			StartTests.Frames( app, 40 );
			// Exactly one of ZoomIn and ZoomOut is visible at a time, and the two swap with each
			// click.
			Assert.Equal( map.DefaultCameraCurveTime, map.CurrentCameraCurveTime );

			//zoom in and out
			StartTests.Click( app, hud.Controls[ "Zoom\\ZoomIn" ] );
			StartTests.Frames( app, 20 );
			Assert.False( hud.Controls[ "Zoom\\ZoomIn" ].Visible );
			Assert.True( hud.Controls[ "Zoom\\ZoomOut" ].Visible );
			StartTests.Click( app, hud.Controls[ "Zoom\\ZoomOut" ] );
			StartTests.Frames( app, 20 );
			Assert.True( hud.Controls[ "Zoom\\ZoomIn" ].Visible );
			Assert.False( hud.Controls[ "Zoom\\ZoomOut" ].Visible );

			//a cut scene shows over the level
			CutSceneManager cutScene = (CutSceneManager)Entities.Instance.Create( "CutSceneManager", Map.Instance );
			cutScene.PostCreate();
			// The CutScene panel follows CutSceneEnable within one frame.
			cutScene.CutSceneEnable = true;
			StartTests.Frames( app, 1 );
			Assert.True( hud.Controls[ "CutScene" ].Visible );
			cutScene.CutSceneEnable = false;
			StartTests.Frames( app, 1 );
			Assert.False( hud.Controls[ "CutScene" ].Visible );

			//a toggled mine scene opens its window and hides the camera buttons; its exit goes back
			ToggleSceneManager toggler = (ToggleSceneManager)Entities.Instance.Create( "ToggleSceneManager", Map.Instance );
			toggler.Name = "shahta1";
			toggler.PostCreate();
			// The name shahta1 is what opens the ShahtaWindow when the scene is toggled on.
			toggler.Toggle( .2f, true );
			// Real time is used here because the toggle's timers run on elapsed time, not on the
			// number of ticks.
			RealSeconds( app, 1 );
			ShahtaWindow shahta = StartTests.Find<ShahtaWindow>( Window( app ) );
			Assert.NotNull( shahta );
			Assert.False( hud.Controls[ "Camera" ].Visible );
			StartTests.Click( app, shahta.Controls[ "ShahtaPuzzle\\Exit" ] );
			RealSeconds( app, 3 );
			Assert.Null( StartTests.Find<ShahtaWindow>( Window( app ) ) );
			Assert.True( hud.Controls[ "Camera" ].Visible );

			//the level loaded again: a scene switched on keeps the camera it came from, to go back to
			app.SetNeedMapLoad( "Maps\\Level1\\Map.map" );
			StartTests.Frames( app, 3 );
			ToggleSceneManager cellar = (ToggleSceneManager)Entities.Instance.Create( "ToggleSceneManager", Map.Instance );
			cellar.PostCreate();
			// The camera is moved just before the toggle, so the check below shows the position
			// being recorded at that moment.
			RendererWorld.Instance.DefaultCamera.Position = new Vec3( 1, 2, 3 );
			// A toggle of 0 is asserted to record the camera synchronously, with no frames in
			// between.
			cellar.Toggle( 0, true );
			Assert.Equal( new Vec3( 1, 2, 3 ), cellar.OldCameraPosition );
		}

		[Fact]
		public void PuzzleWindowsOpenAsTheLevelsSendThemAndReportTheirClose()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			GameMap map = GameMap.Instance;
			string closed = null;
			map.DialogClosed += delegate( GameMap m, string name ) { closed = name; };

			// The window takes the .gui file's name without the extension (DialogPlan), and that
			// name is what closing it reports.
			EngineConsole.Instance.ExecuteString( "PuzzleTemplate DialogPlan.gui" );
			StartTests.Frames( app, 15 );
			PuzzleTemplate plan = StartTests.Find<PuzzleTemplate>( Window( app ) );
			Assert.Equal( "DialogPlan", plan.Name );
			StartTests.Click( app, plan.Controls[ "DialogPlan\\Close" ] );
			StartTests.Frames( app, 15 );
			Assert.Equal( "DialogPlan", closed );
			Assert.Null( StartTests.Find<PuzzleTemplate>( Window( app ) ) );

			// BigWnd is a known name that opens the DialogLetter template.
			map.ShowWindow( "BigWnd" );
			StartTests.Frames( app, 15 );
			PuzzleTemplate letter = StartTests.Find<PuzzleTemplate>( Window( app ) );
			Assert.Equal( "DialogLetter", letter.Name );
			StartTests.Click( app, letter.Controls[ "DialogLetter\\Close" ] );
			StartTests.Frames( app, 15 );
			Assert.Equal( "DialogLetter", closed );

			//an unknown wnd: name runs as a console command
			map.ShowWindow( "PuzzleTemplate DialogRecept.gui" );
			// The unknown name was run as a console command, so it opened the DialogRecept
			// template.
			StartTests.Frames( app, 15 );
			Assert.Equal( "DialogRecept", StartTests.Find<PuzzleTemplate>( Window( app ) ).Name );
		}

		[Fact]
		public void HideHudStaysHidden()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			// After HideHUD the HUD must stay hidden across the following frames.
			EngineConsole.Instance.ExecuteString( "HideHUD" );
			StartTests.Frames( app, 3 );
			Assert.False( Hud( app ).Visible );
		}

		[Fact]
		public void ACounterWithoutCountIsLeftOutAndReloadedCountersShowTheirCount()
		{
			GameEngineApp app = LoadLevel( "Level1" );
			GameMap map = GameMap.Instance;
			// A counter without a count field is never added to the panel.
			map.AddScreenMessage( "counter_add:egg, 33, 305" );
			map.AddScreenMessage( "counter_add:gear, 33, 350, 2" );
			map.AddScreenMessage( "counter_add:flower, 33, 400, 1" );
			// A counter set to 0 is checked after the reload below, where it does not come back.
			map.AddScreenMessage( "counter_update:flower, 0" );
			StartTests.Frames( app, 40 );
			Assert.Null( Hud( app ).Controls[ "Panel\\egg" ] );
			Assert.IsType<PicItem>( Hud( app ).Controls[ "Panel\\gear" ] );

			SaveAndLoad( app );
			StartTests.Frames( app, 40 );
			Assert.Equal( "Gui\\MyGUI\\Pics\\Digit2.png", Hud( app ).Controls[ "Panel\\gear" ].BackTexture.Name );
			Assert.Null( Hud( app ).Controls[ "Panel\\flower" ] );
			// After the reload, the map's screen message queue must be empty.
			Assert.Equal( 0, GameMap.Instance.ScreenMessagesCount() );
		}
	}
}
