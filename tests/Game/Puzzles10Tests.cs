/*
 * Drives puzzle windows and machine panels of later levels through the running game. Each test
 * starts a level and opens a window with the string the level would send. It then feeds the window
 * mouse moves, clicks, drags and ticks, and checks either the report list or the state of an
 * entity made for the test. The helpers at the top wrap that input: Panel opens and looks up a
 * window, ClickBar and Hold turn fractions and durations into mouse events, and RealSeconds keeps
 * wall time and tick time in step. Machine tests create their entity before its panel opens and
 * place targets or loads relative to it.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.UISystem;
using Game;
using GameEntities;
using Xunit;

namespace Tests.Game
{
	/// <summary>
	/// Puzzles of part 4 and the machine panels, each opened in its level the way the level opens it
	/// (a console command, a "wnd:" screen message, a toggled scene), worked with the player's clicks
	/// and drags; checked by the report that reaches the level through GameMap's DialogClosed event,
	/// or by what the machine of the level got.
	/// </summary>
	public class Puzzles10Tests : PuzzleTest
	{
		/// <summary>Opens a machine panel as the level does and waits while it slides in; returns its layout's root.</summary>
		Control Panel<T>( string opener, string root ) where T : Control
		{
			// Both kinds of opener, console command or "wnd:" message, go through Send. Thirty
			// frames then pass, so the window is looked up only after the slide-in the summary
			// describes.
			Send( opener );
			Frames( 30 );
			T window = Find<T>();
			Assert.NotNull( window );
			// The caller gets the named root, not the window; the button and bar paths of the
			// machine tests are relative to it.
			return Child( window, root );
		}

		/// <summary>Frames in real time, for what runs on the entity world's clock.</summary>
		void RealSeconds( float seconds )
		{
			// Runs seconds * 20 steps, each sleeping 50 ms and ticking .05 s, so game time and
			// wall time grow together: RealSeconds( 2.5f ) runs 50 steps and RealSeconds( 1 ) runs
			// 20.
			for( int n = 0; n < seconds * 20; n++ )
			{
				System.Threading.Thread.Sleep( 50 );
				app.DoTick( .05f );
			}
		}

		/// <summary>A click on a scroll bar at a fraction of its length (left or top is 0).</summary>
		void ClickBar( Control window, string path, float x, float y )
		{
			// The fraction is taken of the bar's on-screen rectangle: a bar at left .2 and width
			// .4, clicked at x .75, gets its click at .2 + .4 × .75 = .5.
			Rect rect = Child( window, path ).GetScreenRectangle();
			ClickAt( new Vec2( rect.Left + rect.GetSize().X * x, rect.Top + rect.GetSize().Y * y ) );
		}

		/// <summary>Holds the left button on a control for a number of frames.</summary>
		void Hold( Control window, string path, int frames )
		{
			// The pointer moves to the control's centre first so the press lands on it, and the
			// button stays down across all the given frames.
			app.DoMouseMove( Centre( Child( window, path ) ) );
			app.DoMouseDown( EMouseButtons.Left );
			Frames( frames );
			app.DoMouseUp( EMouseButtons.Left );
			// One frame after the release lets the game see the button up before the caller checks
			// positions or flags such as MoveInProgress.
			Frames( 1 );
		}

		void AssertClosed<T>() where T : Control
		{
			// Three seconds pass before the check, so a window that closes by sliding out has left
			// the tree by then.
			Wait( 3 );
			Assert.Null( Find<T>() );
		}

		static T Create<T>( string type, string name, Vec3 position ) where T : MapObject
		{
			// The entity is made by type name in the current map, and Name and Position are set
			// before PostCreate. The names the tests pass are the ones the openers refer to, such
			// as l13Cannon in "CannonWindow:l13Cannon".
			T entity = (T)Entities.Instance.Create( type, Map.Instance );
			entity.Name = name;
			entity.Position = position;
			entity.PostCreate();
			return entity;
		}

		static MapObjectAttachedParticle AttachParticle( MapObject owner, string alias )
		{
			MapObjectAttachedParticle particle = new MapObjectAttachedParticle();
			particle.Alias = alias;
			// The particle starts hidden, so a Visible of true later in a test can only come from
			// the game turning it on.
			particle.Visible = false;
			owner.Attach( particle );
			return particle;
		}

		// Puzzles

		/// <summary>Start, then OK while the arrow is on the target: a hit shows the next catch.</summary>
		void Hit( Control window, int catchIndex )
		{
			// Start sets the arrow moving. The loop then ticks the game in .01 s steps, up to 400
			// of them (4 s), until the arrow's X lies within the first 80% of the target's width,
			// and OK is clicked there.
			Click( window, "Start" );
			Control arrow = Child( window, "Strelka" ), target = Child( window, "FinishTarget" );
			for( int n = 0; n < 400; n++ )
			{
				float x = arrow.Position.Value.X;
				// With the target at X 100 and width 50, the loop stops for any X from 100 to 140;
				// the last 20% of the target is left out.
				if( x >= target.Position.Value.X && x <= target.Position.Value.X + target.Size.Value.X * .8f )
					break;
				app.DoTick( .01f );
			}
			// If no tick brought the arrow onto the target, OK is still clicked and the visibility
			// check below fails.
			Click( window, "Ok" );
			// Each hit must reveal one more catch, the control named Zmeia followed by the catch
			// index.
			Assert.True( Child( window, "Zmeia" + catchIndex ).Visible );
		}

		[Fact]
		public void FishSevenCatchesFromBothOpenersAndAMissOffersReset()
		{
			StartLevel( "Level8" );
			// Level8 opens the fish puzzle by a "wnd:" message; the same window class serves
			// Level13 below through a console command that names another layout.
			Control window = Open<FishWindow>( "wnd:FishPuzzle", "FishPuzzle" );
			Hit( window, 0 );
			// OK at once: the arrow is still at the left end, far from the target.
			Click( window, "Start" );
			Click( window, "Ok" );
			// Twelve frames let the miss show its reset offer before the check; pressing the inner
			// ResetButton of the ResetButton control hides it again.
			Frames( 12 );
			Assert.True( Child( window, "ResetButton" ).Visible );
			Click( window, "ResetButton\\ResetButton" );
			Frames( 12 );
			Assert.False( Child( window, "ResetButton" ).Visible );
			// After the reset the catches go on from index 1, so this run also takes seven hits in
			// all, 0 to 6, like Level13's seven.
			for( int n = 1; n < 7; n++ )
				Hit( window, n );
			// The report carries the root name with Complete appended.
			AssertReportOnce( "FishPuzzleComplete" );

			StartLevel( "Level13" );
			window = Open<FishWindow>( "FishPuzzle AlienFishPuzzle.gui", "AlienFishPuzzle" );
			for( int n = 0; n < 7; n++ )
				Hit( window, n );
			AssertReportOnce( "AlienFishPuzzleComplete" );
		}

		/// <summary>
		/// Shared by the head and lamp puzzles: one wrong drop first, then each of the three parts
		/// onto the mark of the same number, each mark turning visible as its part lands.
		/// </summary>
		void SolveParts( Control window )
		{
			// Dropped away from its mark, a part stays loose.
			Drag( window, "Oskolok1", "zOskolok3" );
			Assert.False( Child( window, "zOskolok1" ).Visible );
			for( int n = 1; n <= 3; n++ )
			{
				Drag( window, "Oskolok" + n, "zOskolok" + n );
				Assert.True( Child( window, "zOskolok" + n ).Visible );
			}
		}

		[Fact]
		public void MisterHeadPartsDraggedOntoTheirMarks()
		{
			StartLevel( "Level13" );
			SolveParts( Open<MisterWindow>( "MisterPuzzle GolovaPuzzle.gui", "GolovaPuzzle" ) );
			AssertReportOnce( "GolovaPuzzleComplete" );
		}

		[Fact]
		public void LampsDraggedIntoTheirSockets()
		{
			StartLevel( "Level12" );
			// Level12's lamp puzzle uses the same part and mark names as the head puzzle, so one
			// helper solves both.
			SolveParts( Open<LampWindow>( "LampPuzzle", "LampPuzzle" ) );
			AssertReportOnce( "LampPuzzleComplete" );
		}

		[Fact]
		public void NinjasClickedAway()
		{
			StartLevel( "Level10" );
			Control window = Open<NinjasWindow>( "wnd:NinjasPuzzle", "NinjasPuzzle" );
			// Bad1 to Bad4 are clicked back to back, with no wait between them.
			for( int n = 1; n <= 4; n++ )
				Click( window, "Bad" + n );
			AssertReportOnce( "NinjasPuzzleComplete" );
		}

		[Fact]
		public void NightFindsTheHiddenObject()
		{
			StartLevel( "Level11" );
			// One click on HiddenKrem inside the opened window solves it.
			Click( Open<NightWindow>( "NightPuzzle", "NightPuzzle" ), "HiddenKrem" );
			AssertReportOnce( "NightPuzzleComplete" );
		}

		[Fact]
		public void NightClosedReportsPlainThenEasyModeSkipSolves()
		{
			// The second argument of StartLevel brings up the SkipButton checked below. Closing
			// with Close reports the bare root name, without Complete.
			StartLevel( "Level11", true );
			Click( Open<NightWindow>( "NightPuzzle", "NightPuzzle" ), "Close" );
			AssertReportOnce( "NightPuzzle" );
			// The list is emptied so that the second AssertReportOnce sees only the report of the
			// reopened puzzle.
			reports.Clear();
			Control window = Open<NightWindow>( "NightPuzzle", "NightPuzzle" );
			Assert.True( Child( window, "SkipButton" ).Visible );
			// The skip is clicked only after 10.5 s; Puzzles7Tests checks the same button disabled
			// right after opening.
			Wait( 10.5f );
			Click( window, "SkipButton" );
			AssertReportOnce( "NightPuzzleComplete" );
		}

		[Fact]
		public void KolodetsFillsFiveOnTheMarks()
		{
			StartLevel( "Level10" );
			Control window = Open<KolodetsWindow>( "KolodetsPuzzle", "KolodetsPuzzle" );
			Control arrow = Child( window, "Strelka" );
			// Five rounds, one for each of Finish0 to Finish4. Each round restarts the arrow with
			// Start and waits up to 1000 ticks of .01 s (10 s) for it.
			for( int bubble = 0; bubble < 5; bubble++ )
			{
				Click( window, "Start" );
				Control finish = Child( window, "Finish" + bubble );
				for( int n = 0; n < 1000; n++ )
				{
					float x = arrow.Position.Value.X;
					// Strict bounds over the first 70% of the finish: with Finish at X 50 and
					// width 20, X must be above 50 and below 64.
					if( x > finish.Position.Value.X && x < finish.Position.Value.X + finish.Size.Value.X * .7f )
						break;
					app.DoTick( .01f );
				}
				Click( window, "Ok" );
			}
			AssertReportOnce( "KolodetsPuzzleComplete" );
		}

		[Fact]
		public void SundukRingsStoppedOnTheirMarks()
		{
			StartLevel( "Level7a" );
			Control window = Open<SundukWindow>( "SundukPuzzle", "SundukPuzzle" );
			// The player watches the rings: each turns from 0 at its own speed, the outer first.
			float[] marks = { 135, 173, 135, 295, 350 };
			float[] angles = new float[ 5 ], speeds = new float[ 5 ];
			for( int i = 0; i < 5; i++ )
				speeds[ i ] = ( ( i & 1 ) == 1 ? -80 : 80 ) * ( 1 - i * .05f );
			// Rings below index locked no longer advance in the model, since OK has been clicked
			// for them.
			int locked = 0;
			// Runs one game frame, then moves each free ring by speed × .05, one frame of .05 s as
			// the model counts it; ring 0 gains 4 degrees a frame.
			Action frame = delegate()
			{
				Frames( 1 );
				for( int i = locked; i < 5; i++ )
				{
					angles[ i ] += speeds[ i ] * .05f;
					// Past a full turn either way the angle drops back by 360, so -365 becomes -5
					// and 370 becomes 10.
					if( Math.Abs( angles[ i ] ) > 360 )
						angles[ i ] -= Math.Sign( angles[ i ] ) * 360;
				}
			};
			// The press and release on start are sent with no frame between them; the frame() call
			// after them ticks once and starts the model in that same frame.
			app.DoMouseMove( Centre( Child( window, "start" ) ) );
			app.DoMouseDown( EMouseButtons.Left );
			app.DoMouseUp( EMouseButtons.Left );
			frame();
			for( ; locked < 5; locked++ )
			{
				// Frames run until the ring's unsigned angle is within 6 degrees of its mark. Ring
				// 0, at 4 degrees a frame, reaches 136 on its 34th frame, one degree from 135.
				while( Math.Abs( Math.Abs( angles[ locked ] ) - marks[ locked ] ) > 6 )
					frame();
				app.DoMouseMove( Centre( Child( window, "ok" ) ) );
				app.DoMouseDown( EMouseButtons.Left );
				app.DoMouseUp( EMouseButtons.Left );
				// A ring stopped within those 6 degrees must not bring up Error.
				Assert.False( Child( window, "Error" ).Visible );
				frame();
			}
			AssertReportOnce( "SundukPuzzleComplete" );
		}

		/// <summary>Each icon picked up and dropped on its place; dropped on another place, it stays held.</summary>
		void PlacePictures( Control window )
		{
			List<string> pieces = new List<string>();
			foreach( Control c in window.Controls )
			{
				// Each direct child whose name ends in _ico is a carried icon. Cutting the four
				// letters of _ico gives the name of its place, so Piece_ico gives Piece.
				if( c.Name.EndsWith( "_ico" ) )
					pieces.Add( c.Name.Substring( 0, c.Name.Length - 4 ) );
			}
			// With no such children the loop would check nothing, so the list must not be empty.
			Assert.NotEmpty( pieces );
			for( int n = 0; n < pieces.Count; n++ )
			{
				Click( window, pieces[ n ] + "_ico" );
				// The wrong place is the next piece's place, wrapping to the first piece's place
				// for the last piece by the modulo; the icon must still show afterwards, still
				// held.
				ClickAt( Centre( Child( window, pieces[ ( n + 1 ) % pieces.Count ] ) ) );
				Assert.True( Child( window, pieces[ n ] + "_ico" ).Visible );
				// Dropped on its own place the icon is hidden, which counts as placed.
				ClickAt( Centre( Child( window, pieces[ n ] ) ) );
				Assert.False( Child( window, pieces[ n ] + "_ico" ).Visible );
			}
		}

		[Fact]
		public void PicturesAndKartinkiPlacedOnTheirPlaces()
		{
			StartLevel( "Level3" );
			PlacePictures( Open<PicturesWindow>( "wnd:PicturesPuzzle", "PicturesPuzzle" ) );
			AssertReportOnce( "PicturesPuzzleComplete" );

			// PicturesWindow serves both Level3's pictures and Level7a's Kartinki, and each
			// reports under its own root name.
			StartLevel( "Level7a" );
			PlacePictures( Open<PicturesWindow>( "wnd:KartinkiPuzzle", "KartinkiPuzzle" ) );
			AssertReportOnce( "KartinkiPuzzleComplete" );
		}

		[Fact]
		public void MolbertPlacedOnTheEaselClosesItsBackdrop()
		{
			StartLevel( "Level3" );
			PlacePictures( Open<MolbertWindow>( "wnd:MolbertPuzzle", "MolbertPuzzle" ) );
			AssertReportOnce( "MolbertPuzzleComplete" );
			// Solving the easel also closes the backdrop window, which AssertClosed checks after
			// its 3 s wait.
			AssertClosed<MolbertBGWindow>();

			// Closed unsolved, the puzzle takes its backdrop with it.
			reports.Clear();
			Click( Open<MolbertWindow>( "wnd:MolbertPuzzle", "MolbertPuzzle" ), "Close" );
			AssertReportOnce( "MolbertPuzzle" );
			AssertClosed<MolbertBGWindow>();
		}

		[Fact]
		public void ShahtaRocksClearedInTheToggledMine()
		{
			StartLevel( "Level6" );
			// The mine is a ToggleSceneManager the test makes under the name ToggleShahta01 and
			// toggles with .2 and true. The window comes up through that toggle, not through an
			// opener.
			ToggleSceneManager mine = (ToggleSceneManager)Entities.Instance.Create( "ToggleSceneManager", Map.Instance );
			mine.Name = "ToggleShahta01";
			mine.PostCreate();
			mine.Toggle( .2f, true );
			// The toggle runs on the entity world's clock, so a second of real time passes before
			// the window is looked for.
			RealSeconds( 1 );
			ShahtaWindow window = Find<ShahtaWindow>();
			Assert.NotNull( window );
			for( int n = 1; n <= 3; n++ )
				Click( window, "ShahtaPuzzle\\Bad" + n );
			AssertReportOnce( "ShahtaPuzzleComplete" );
			AssertClosed<ShahtaWindow>();
			// The fade of the scene going back runs on the entity world's clock.
			RealSeconds( 2.5f );
			Assert.False( ToggleSceneManager.IsFadeActivated );
			// The list still holds only the one report after the scene has faded back, so going
			// back adds none.
			Assert.Equal( new string[] { "ShahtaPuzzleComplete" }, reports.ToArray() );
		}

		// Machine panels

		[Fact]
		public void KatapultaAimedByTheBarsFiresAlongTheAim()
		{
			StartLevel( "Level1" );
			// The catapult is made at the origin under Katapulta_0 before its panel opens, and the
			// target below is placed relative to the origin.
			HOKatapulta katapulta = Create<HOKatapulta>( "HOKatapulta", "Katapulta_0", Vec3.Zero );
			Control window = Panel<KatapultaWindow>( "wnd:Katapulta", "ControlWindow" );
			// Bar clicks at .75 across and .2 down set the values checked next, about 15 and -20,
			// each within ±.5.
			ClickBar( window, "HorizScroll", .75f, .5f );
			ClickBar( window, "VertScroll", .5f, .2f );
			Assert.InRange( katapulta.HorizontalValue, 14.5f, 15.5f );
			Assert.InRange( katapulta.VerticalValue, -20.5f, -19.5f );

			// The aim turns the X axis by angles built from the two values, with the vertical one
			// negated; the target sits 20 units along it from the catapult at the origin.
			Vec3 aim = new Angles( 0, -katapulta.VerticalValue, katapulta.HorizontalValue ).ToQuat() * Vec3.XAxis;
			HOCollected target = Create<HOCollected>( "HOCollected", "Target", aim * 20 );
			int hits = 0;
			target.DoOnHitBullet += delegate( Dynamic entity, Vec3 position ) { hits++; };
			Click( window, "Button" );
			// Firing along the aim must hit the target exactly once, counted through
			// DoOnHitBullet.
			Assert.Equal( 1, hits );
			AssertClosed<KatapultaWindow>();

			// A second opening is closed by the console command rather than by firing.
			Panel<KatapultaWindow>( "wnd:Katapulta", "ControlWindow" );
			Send( "CloseKatapultaWindow" );
			AssertClosed<KatapultaWindow>();
		}

		[Fact]
		public void CannonAimedByTheBarsFiresAndReportsItsCloseOnce()
		{
			StartLevel( "Level13" );
			HOCannon cannon = Create<HOCannon>( "HOCannon", "l13Cannon", Vec3.Zero );
			Control window = Panel<CannonWindow>( "CannonWindow:l13Cannon", "ControlWindow" );
			// On the cannon, the bar at .25 across gives about -15 and the bar at .8 down about
			// 10.
			ClickBar( window, "HorizScroll", .25f, .5f );
			ClickBar( window, "VertScroll", .5f, .8f );
			Assert.InRange( cannon.HorizontalValue, -15.5f, -14.5f );
			Assert.InRange( cannon.VerticalValue, 9.5f, 10.5f );

			Vec3 aim = new Angles( 0, -cannon.VerticalValue, cannon.HorizontalValue ).ToQuat() * Vec3.XAxis;
			HOCollected target = Create<HOCollected>( "HOCollected", "Target", aim * 20 );
			int hits = 0;
			target.DoOnHitBullet += delegate( Dynamic entity, Vec3 position ) { hits++; };
			Click( window, "Button" );
			Assert.Equal( 1, hits );
			AssertClosed<CannonWindow>();
			// Closing after the shot reports once, under CannonWindow; the second close below
			// brings the count to two, one report per close.
			Assert.Equal( new string[] { "CannonWindow" }, reports.ToArray() );

			Panel<CannonWindow>( "CannonWindow:l13Cannon", "ControlWindow" );
			Send( "CloseCannonWindow" );
			AssertClosed<CannonWindow>();
			Assert.Equal( 2, reports.Count );
		}

		[Fact]
		public void KranMagnetCarriesTheLoadWithTheJib()
		{
			StartLevel( "Level1" );
			HOCrane krane = Create<HOCrane>( "HOCrane", "Krane", Vec3.Zero );
			Control window = Panel<KranWindow>( "wnd:Kran", "ControlWindowBig" );
			// The crane's bars: .75 across gives about 45, and the middle of the vertical bar
			// about 5, within a narrower ±.1.
			ClickBar( window, "HorizScroll", .75f, .5f );
			ClickBar( window, "VertScroll", .5f, .5f );
			Assert.InRange( krane.HorizontalValue, 44.5f, 45.5f );
			Assert.InRange( krane.VerticalValue, 4.9f, 5.1f );

			// The load is placed at the crane's GetPosition point and marked magnetic, and the
			// first Button click must then hold it by the name Gruz.
			HOCollected load = Create<HOCollected>( "HOCollected", "Gruz", krane.GetPosition() );
			load.IsMagnetic = true;
			Click( window, "Button" );
			Assert.True( krane.IsMagneting );
			Assert.Equal( "Gruz", krane.MagnetedObjectName );
			// The jib swings to .25 across, about -45, and one frame later the load must be within
			// .01 of the crane's point.
			ClickBar( window, "HorizScroll", .25f, .5f );
			Frames( 1 );
			Assert.InRange( krane.HorizontalValue, -45.5f, -44.5f );
			Assert.True( ( load.Position - krane.GetPosition() ).Length() < .01f );
			// The same Button releases the load.
			Click( window, "Button" );
			Assert.False( krane.IsMagneting );

			Send( "CloseKranWindow" );
			AssertClosed<KranWindow>();
		}

		[Fact]
		public void KranVertoletFliesPicksUpAndSetsDownTheLoad()
		{
			StartLevel( "Level6" );
			// The helicopter starts 10 units up under l6_vertolet01_0. DoAction is counted to
			// check that detaching fires it once.
			HOKranVertolet vertolet = Create<HOKranVertolet>( "HOKranVertolet", "l6_vertolet01_0", new Vec3( 0, 0, 10 ) );
			int actions = 0;
			vertolet.DoAction += delegate( Dynamic entity ) { actions++; };
			Control window = Panel<KranVertoletWindow>( "wnd:KranVertolet", "KranVertolet" );
			// Ten frames on buttonRIGHT move it to negative Y past -.5, and its move has ended by
			// the check after the release frame.
			Hold( window, "buttonRIGHT", 10 );
			Assert.True( vertolet.Position.Y < -.5f );
			Assert.False( vertolet.MoveInProgress );

			// The barrel is made at the helicopter's GetPosition, so it sits at that point when
			// buttonAttach is clicked.
			HOCollected load = Create<HOCollected>( "HOCollected", "Bochka", vertolet.GetPosition() );
			Click( window, "buttonAttach" );
			Hold( window, "buttonUP", 10 );
			// Ten frames up lift it above 10.5, and the attached load follows within .01.
			Assert.True( vertolet.Position.Z > 10.5f );
			Assert.True( ( load.Position - vertolet.GetPosition() ).Length() < .01f );
			Click( window, "buttonDetach" );
			Assert.Equal( 1, actions );
			// Detaching fires DoAction once, leaves the helicopter disabled and closes the panel.
			Assert.False( vertolet.Enabled );
			AssertClosed<KranVertoletWindow>();

			// Enabled is set back before the second opening, which is closed by console command.
			vertolet.Enabled = true;
			Panel<KranVertoletWindow>( "wnd:KranVertolet", "KranVertolet" );
			Send( "CloseKranVertoletWindow" );
			AssertClosed<KranVertoletWindow>();
		}

		[Fact]
		public void OblakoFliesRainsAndLightsTheTorchUnderIt()
		{
			StartLevel( "Level4" );
			// The cloud is an HOCollected under Oblako_0 at (0, -15, 10), carrying hidden Rain and
			// Molnia particles.
			HOCollected oblako = Create<HOCollected>( "HOCollected", "Oblako_0", new Vec3( 0, -15, 10 ) );
			MapObjectAttachedParticle rain = AttachParticle( oblako, "Rain" );
			MapObjectAttachedParticle molnia = AttachParticle( oblako, "Molnia" );
			Control window = Panel<OblakoWindow>( "wnd:Oblako", "Oblako" );
			Hold( window, "buttonUP", 10 );
			Hold( window, "buttonLEFT", 4 );
			// On this panel, up and left show as growing X and Y: after 10 and 4 frames, X passes
			// 4 and Y passes -14.
			Assert.True( oblako.Position.X > 4 );
			Assert.True( oblako.Position.Y > -14 );

			Click( window, "buttonRain" );
			Assert.True( rain.Visible );
			// The rain shows on the click and is hidden again within 5.5 s.
			Wait( 5.5f );
			Assert.False( rain.Visible );

			// The torch, named Fakel_1, is put straight below the cloud at height 0, with a hidden
			// Fire particle.
			HOCollected fakel = Create<HOCollected>( "HOCollected", "Fakel_1", new Vec3( oblako.Position.X, oblako.Position.Y, 0 ) );
			MapObjectAttachedParticle fire = AttachParticle( fakel, "Fire" );
			Click( window, "buttonMolnia" );
			Assert.True( molnia.Visible );
			Assert.True( fire.Visible );
			// Lightning over the torch shows Molnia, lights its Fire and sets its status to Work.
			Assert.Equal( HOStatus.Work, fakel.Status );
			Click( window, "Close" );
			AssertClosed<OblakoWindow>();

			Panel<OblakoWindow>( "wnd:Oblako", "Oblako" );
			Send( "CloseOblakoWindow" );
			AssertClosed<OblakoWindow>();
		}
	}
}
