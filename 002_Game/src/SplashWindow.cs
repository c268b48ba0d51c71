/*
 * Plays a chain of splash logos starting from the number given to the constructor. OnAttach loads
 * the first of four file variants that exists for this number, and the variant fixes whether the
 * logo zooms and whether input can skip it. Each screen fades in during seconds 1–2, holds until
 * 6, fades out by 9 and ends at 10 s. It then adds a SplashWindow with the next number. Escape or
 * Enter, or any exit at number 9 or higher, adds the main menu instead.
 */
using Engine;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.SoundSystem;
using GameEntities;
using GameCommon;


namespace Game
{
	public class SplashWindow : Control
	{
		const float lifeTime = 10;

		Texture splashTexture;
		int number = 0;
		bool zoom = true;
		bool canSkip = true;

		public SplashWindow()
		{
		}

		public SplashWindow( int a_number )
		{
			number = a_number;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			// Variants are tried in order: zooming and skippable, static, no-skip, static no-skip.
			// A later match overrides only the flags it sets.
			splashTexture = TextureManager.Instance.Load( "..\\" + "Logo" + number + ".jpg" );
			if( splashTexture == null )
			{
				splashTexture = TextureManager.Instance.Load( "..\\" + "Logo" + number + "Static.jpg" );
				zoom = false;
			}

			if( splashTexture == null )
			{
				splashTexture = TextureManager.Instance.Load( "..\\" + "Logo" + number + "NoSkip.jpg" );
				canSkip = false;
			}

			if( splashTexture == null )
			{
				splashTexture = TextureManager.Instance.Load( "..\\" + "Logo" + number + "StaticNoSkip.jpg" );
				zoom = false;
				canSkip = false;
			}

			EngineApp.Instance.MouseRelativeMode = true;
			SoundWorld.Instance.SetListener( new Vec3( 1000, 1000, 1000 ), Vec3.Zero, new Vec3( 1, 0, 0 ), new Vec3( 0, 0, 1 ) );
			ResetTime();
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			if( base.OnKeyDown( e ) )
				return true;

			if( canSkip )
			{
				// Escape and Enter go straight to the menu; Space and mouse clicks move to the
				// next logo.
				if( e.Key == EKeys.Escape || e.Key == EKeys.Enter )
				{
					Destroy(true);
					return true;
				}

				if( e.Key == EKeys.Space )
				{
					Destroy(false);
					return true;
				}
			}
			return false;
		}

		protected override bool OnMouseDown( EMouseButtons button )
		{
			if( !canSkip )
				return false;

			if( button == EMouseButtons.Left || button == EMouseButtons.Right)
			{
				Destroy(false);
				return true;
			}
			return base.OnMouseDown( button );
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
			if( Time > lifeTime )
				Destroy(false);
		}

		private void Destroy(bool breaked)
		{
			SetShouldDetach();
			// From number 9 on, every exit goes to the main menu, which ends the chain.
			if( number >= 9 )
				breaked = true;
			if( breaked )
			{
				EngineApp.Instance.MouseRelativeMode = false;
				EngineApp.Instance.MousePosition = new Vec2( 0.9f, 0.8f );
				GameEngineApp.Instance.ControlManager.Controls.Add( new HOMainMenuWindow() );
			}
			else
			{
				// The next window gets number + 1: Logo3 passes 4.
				GameEngineApp.Instance.ControlManager.Controls.Add( new SplashWindow( ++number ) );
			}
		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			// When no variant loaded, the first render moves on, so missing numbers are skipped
			// one by one until number 9 reaches the menu.
			if( splashTexture == null )
			{
				Destroy(false);
				return;
			}
			base.OnRenderUI( renderer );
			Vec2 logoSize = splashTexture.SourceSize.ToVec2();
			if( zoom )
			{
				// Zooming grows the logo by 1.5% of its source size per second, so at 10 s it is
				// 1.15 times larger; static logos stay at 1.1.
				logoSize *= 1 + Time * 0.015f;
			}
			else
			{
				logoSize *= 1.1f;
			}

			// Turns pixels into screen fractions against a 768-pixel-high reference: a
			// 384-pixel-tall logo at 1.1 covers 0.55 of the screen height.
			logoSize /= new Vec2( 768 * renderer.AspectRatio, 768 );
			Rect logoRectangle = new Rect( -logoSize / 2, logoSize / 2 ) + new Vec2( 0.5f, 0.5f );

			// Fades out linearly between 6 and 9 s, so at 7.5 s opacity is 1 - 1.5/3 = 0.5. Before
			// 1 s and from 9 s on it stays 0, and no quad is drawn.
			float opacity = 0;
			// Solve opacity
			if( (Time > 1 ) && (Time <= 2 ) )
				opacity = Time - 1;
			else if( (Time > 2 ) && (Time <= 6 ) )
				opacity = 1;
			else if( (Time >= 6 ) && (Time < 9 ) )
				opacity = 1 - (Time - 6) / 3;

			if( opacity != 0 )
				renderer.AddQuad( logoRectangle, new Rect( 0, 0, 1, 1 ), splashTexture, new ColorValue( 1, 1, 1, opacity ) );
		}
	}
}
