/*
 * Shows a sliding aiming panel for one named cannon entity and drives the entity world while it is
 * open. OnAttach builds the panel from a GUI declaration and hooks the fire and close buttons and
 * two scroll bars. OnTick moves the panel between its layout Y and the bottom edge at half a
 * screen unit per second, following winStatus, and ticks the world every frame. Bar changes are
 * rounded to one decimal and passed to the cannon's aim setters. Firing resets the world's
 * executed time, then calls Fire.
 */
using Engine;
using Engine.EntitySystem;
using Engine;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.UISystem;
using Engine.MathEx;
using GameCommon;
using GameEntities;
namespace Game
{
	public class CannonWindow : Control
	{
		/// <summary>
		/// Null when no entity named cannonName is an HOCollected; every use checks for this.
		/// </summary>
		HOCollected Cannon;

		/// <summary>
		/// The layout position read from the GUI file; the slide-in stops at its Y.
		/// </summary>
		Control.ScaleValue targetVal;

		WindowStatus winStatus = WindowStatus.WindowShown;
		Control window;

		float origPos = 0.0f;
		/// <summary>
		/// Seconds accumulated in OnTick since attach or since the last shot; it limits repeat fire
		/// for the cannon whose panel stays open.
		/// </summary>
		float fireDelay = 0.0f;

		string cannonName = "";

		public CannonWindow( string a_cannonName )
		{
			cannonName = a_cannonName;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			// The cannon's panel is the catapult's: a fire button, Close and the two aiming bars.
			window = ControlDeclarationManager.Instance.CreateControl( "Gui\\MyGUI\\ControlWindow.gui" );

			// The panel starts at the bottom edge (Y 1) and OnTick raises it to its layout position.
			winStatus = WindowStatus.WindowFadeOn;
			targetVal = window.Position;
			Control.ScaleValue startVal = targetVal;
			startVal.Value = new Vec2( startVal.Value.X, 1.0f );
			window.Position = startVal;
			Controls.Add( window );

			( (Button)window.Controls[ "Button" ] ).Click += MyButton_Click;
			( (Button)window.Controls[ "Close" ] ).Click += CloseButton_Click;

			Cannon = Entities.Instance.GetByName( cannonName ) as HOCollected;

			// The bars aim within the catapult's limits, in degrees, starting at the cannon's aim.
			ScrollBar horizontal = (ScrollBar)window.Controls[ "HorizScroll" ];
			horizontal.ValueRange = new Range( -30, 30 );
			ScrollBar vertical = (ScrollBar)window.Controls[ "VertScroll" ];
			vertical.ValueRange = new Range( -30, 20 );
			if( Cannon != null )
			{
				horizontal.Value = Cannon.HorizontalValue;
				vertical.Value = Cannon.VerticalValue;
			}
			horizontal.ValueChange += HorizontalScroll_ValueChange;
			vertical.ValueChange += VerticalScroll_ValueChange;

			// Simulation is switched on here as well as in OnCreate, so entities move while the
			// panel is open; F8 in OnKeyDown toggles it.
			EntitySystemWorld.Instance.Simulation = true;
		}


		protected override bool OnCreate()
		{
			bool rv = base.OnCreate();

			EntitySystemWorld.Instance.Simulation = true;

			return rv;
		}

		void MyButton_Click( object sender )
		{
			// For "l10HOCannon" the panel stays open, and a shot needs more than one second of
			// ticks since the last one: a click 0.6 s after a shot returns without firing. Every
			// other cannon starts the slide-out and fires at once.
			if( cannonName == "l10HOCannon" )
			{ // can't hide l10hs1 cannon
				if( fireDelay > 1.0f )
					fireDelay = 0.0f;
				else
					return;
			}
			else
				HideForm();
			
			EntitySystemWorld.Instance.ResetExecutedTime();
			if( Cannon != null )
				this.Cannon.Fire();
		}


		void CloseButton_Click( object sender )
		{
			HideForm();
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			if( base.OnKeyDown( e ) )
				return true;

			if( e.Key == EKeys.F8 ) 
			{
				EntitySystemWorld.Instance.Simulation = !EntitySystemWorld.Instance.Simulation;
				return true;
			}
		
			if( e.Key == EKeys.Escape ) {
				HideForm();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Closing takes two calls. From Shown the panel starts sliding out, and once it passes Y 1
		/// the tick calls again from Hidden to detach it and report OnDialogClosed.
		/// </summary>
		public void HideForm()
		{
			// During the slide-in or an ongoing slide-out the call does nothing, so Escape or
			// Close pressed while the panel is still rising is ignored.
			if( winStatus == WindowStatus.WindowShown )
			{
				winStatus = WindowStatus.WindowFadeOff;
			}
			else if( winStatus == WindowStatus.WindowHidden )
			{
				foreach( Control control in Controls )
					control.Visible = false;
				SetShouldDetach();
				GameMap.Instance.OnDialogClosed( "CannonWindow" );
			}
		}

		protected override void OnTick(float delta)
		{
			base.OnTick( delta );

			fireDelay += delta;

			if( winStatus == WindowStatus.WindowFadeOn )
			{
				Control.ScaleValue ph = window.Position;
				Vec2 phv = ph.Value;

				// Y drops by 0.5 per second, so rising from 1 to a layout Y of 0.4 takes 1.2 s;
				// any overshoot is clamped to targetVal.
				phv.Y -= 0.5f * delta;
				if( phv.Y < targetVal.Value.Y )
				{
					phv.Y = targetVal.Value.Y;
					winStatus = WindowStatus.WindowShown;
				}
				ph.Value = phv;
				window.Position = ph;
			}

			else if( winStatus == WindowStatus.WindowFadeOff )
			{
				Control.ScaleValue ph = window.Position;
				Vec2 phv = ph.Value;

				phv.Y += 0.5f * delta;
				// The status is set to Hidden before calling HideForm, so that call takes the
				// detach branch.
				if( phv.Y > 1.0f )
				{
					// Hide
					winStatus = WindowStatus.WindowHidden;
					HideForm();
				}
				ph.Value = phv;
				window.Position = ph;
			}

			if( EntitySystemWorld.Instance != null )
				EntitySystemWorld.Instance.Tick();
		}


		void HorizontalScroll_ValueChange( ScrollBar sender )
		{
			// Formatting with F1 and parsing back rounds the bar value to one decimal, for example
			// 12.37 becomes 12.4.
			float result = float.Parse( sender.Value.ToString("F1") );
			if( Cannon != null ) Cannon.SetHorizontalValue( result );
		}

		void VerticalScroll_ValueChange( ScrollBar sender )
		{
			float result = float.Parse( sender.Value.ToString("F1") );
			if( Cannon != null ) Cannon.SetVerticalValue( result );
		}
	}
}
