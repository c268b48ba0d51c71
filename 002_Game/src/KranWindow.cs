/*
 * Crane control panel that slides in from the bottom, binds two scroll bars to the crane entity
 * named "Krane" and a button to its magnet, and steps the entity world each frame while open.
 * OnAttach loads the layout, parks it at Y = 1 and marks it as sliding in. OnTick moves it toward
 * the stored position, and HideForm reverses the slide and detaches once it has left the view.
 * Each scroll change is sent to the crane, and the bar is reset to the value the crane reports
 * back.
 */
using Engine;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MathEx;
using Engine.MapSystem;
using GameEntities;

namespace Game
{
	public class KranWindow : Control
	{
		private HOCrane krane = null;
        /// <summary>
        /// Layout position from the .gui file, kept as the end point of the slide-in.
        /// </summary>
        private Control.ScaleValue targetVal;
        private WindowStatus winStatus;
        private Control window;

		protected override void OnAttach()
		{
			base.OnAttach();

			window = ControlDeclarationManager.Instance.CreateControl( @"Gui\MyGUI\ControlWindowBig.gui" );
            
			winStatus = WindowStatus.WindowFadeOn;
			targetVal = window.Position;
            // Copies the layout position with Y replaced by 1, so the window starts at the lower
            // edge and OnTick raises it.
            Control.ScaleValue val = targetVal;
            Vec2 vec = val.Value;
            vec.Y = 1;
            val.Value = vec;
            window.Position = val;
            
			Controls.Add( window );

			( window.Controls[ "Button" ] as Button ).Click 
				+= new Button.ClickDelegate( MyButton_Click );

			( window.Controls[ "Close" ] as Button ).Click 
				+= new Button.ClickDelegate( CloseButton_Click );

			krane = Entities.Instance.GetByName( "Krane" ) as HOCrane;

            ScrollBar horzScroll = window.Controls[ "HorizScroll" ] as ScrollBar;
			if( krane != null )
			{
				// These values are set before the ValueChange handler is attached, so they do not
				// reach the crane.
				horzScroll.Value = krane.GetHorizontalValue();
				horzScroll.ValueRange = krane.HorizontalLimits;
				horzScroll.Value = krane.HorizontalValue;
			}
			// One flag is captured by both scroll handlers; it stops the write-back of the crane's
			// value from re-entering the handler.
			bool dontHandle = false;
			horzScroll.ValueChange += delegate( ScrollBar sender ) 
			{
				// Rounds to one decimal through text, e.g. 2.347 becomes 2.3, using the current
				// culture in both directions.
				float setVal = float.Parse( sender.Value.ToString( "F1" ) );
				if( krane != null )
				{
					if( !dontHandle )
					{
						float relVal = krane.SetHorizontalValue( setVal );
						// The glow on the crane is removed only when it accepted exactly the value
						// asked for.
						if( relVal == setVal )
						{
							GlowTextureManager.Instance.RemoveGlow( krane );
						}
						dontHandle = true;
						horzScroll.Value = relVal;
						dontHandle = false;
					}
				}
			};

			ScrollBar scroll = window.Controls[ "VertScroll" ] as ScrollBar;
			if( krane != null )
			{
				scroll.Value = krane.GetVerticalValue();
				scroll.ValueRange = krane.VerticalLimits;
				scroll.Value = krane.VerticalValue;
			}
			dontHandle = false;
			scroll.ValueChange += delegate( ScrollBar sender ) 
			{
				float setVal = float.Parse( sender.Value.ToString( "F1" ) );
				if( krane != null )
				{
					if( !dontHandle )
					{
						float relVal = krane.SetVerticalValue( setVal );
						
						if( relVal == setVal )
						{
							GlowTextureManager.Instance.RemoveGlow( krane );
						}
						dontHandle = true;
						scroll.Value = relVal;
						dontHandle = false;
					}
				}
			};

			if( krane != null )
			{
				// Runs after the handler is attached, so this value is also passed through
				// SetVerticalValue.
				scroll.Value = krane.GetVerticalValue();

                ScrollBar vertScroll;
                // These bars are optional; if the layout contains them, their ranges become the
                // crane's limits.
                if (window.Controls["MyVertScroll"] != null)
                {
                    vertScroll = window.Controls["MyVertScroll"] as ScrollBar;
                    if (vertScroll != null)
                    {
                        krane.SetVerticalLimits(vertScroll.ValueRange.Minimum, vertScroll.ValueRange.Maximum);
                    }
                }

                ScrollBar horScroll;
                if (window.Controls["MyHorizScroll"] != null)
                {
                    horScroll = window.Controls["MyHorizScroll"] as ScrollBar;
                    if (horScroll != null)
                    {
                        krane.SetHorizontalLimits(horScroll.ValueRange.Minimum, horScroll.ValueRange.Maximum);
                    }
                }
			}

            // Unpauses the world; OnTick then ticks it on every frame while the window is
            // attached.
            EntitySystemWorld.Instance.SystemPauseOfSimulation = false;
		}

        protected override void OnDetach()
        {
            base.OnDetach();
            if (krane != null)
            {
                krane.ResetMagnetedBody();
            }
        }

		private void MyButton_Click( object sender )
		{
			if( krane != null )
			{
				krane.ToggleMagnit( 1f );

			}
            else HideForm();
		}

		private void CloseButton_Click( object sender )
		{
            HideForm();
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			if( base.OnKeyDown( e ) )
			{
				return true;
			}

			if( e.Key == EKeys.Escape )
			{
				HideForm();
				return true;
			}

			return false;
		}

        public void HideForm()
        {
            // Acts only when fully shown (starts the slide-out) or fully hidden (hides children
            // and detaches); calls made while sliding in or out are ignored.
            if (winStatus == WindowStatus.WindowShown)
            {
                winStatus = WindowStatus.WindowFadeOff;
            }
            else if (winStatus == WindowStatus.WindowHidden)
            {
                foreach (Control wnd in Controls)
                {
                    wnd.Visible = false;
                }
                SetShouldDetach();
            }
        }

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
            if (winStatus == WindowStatus.WindowFadeOn)
            {
                Control.ScaleValue val = window.Position;
                Vec2 vec = val.Value;
                vec.Y -= 0.5f * delta;
                // Slide speed is 0.5 per unit of delta, so going from Y = 1 to a target of 0.2
                // takes 1.6, and any overshoot is clamped to the target.
                if (vec.Y < targetVal.Value.Y)
                {
                    vec.Y = targetVal.Value.Y;
                    winStatus = WindowStatus.WindowShown;
                }
                val.Value = vec;
                window.Position = val;
            }
            else if (winStatus == WindowStatus.WindowFadeOff)
            {
                Control.ScaleValue val = window.Position;
                Vec2 vec = val.Value;
                vec.Y += 0.5f * delta;
                // Once the window passes Y = 1 the status becomes hidden, so the HideForm call
                // takes its detach branch.
                if (vec.Y > 1)
                {
                    winStatus = WindowStatus.WindowHidden;
                    HideForm();
                }
                val.Value = vec;
                window.Position = val;
            }
            if (EntitySystemWorld.Instance != null)
            {
                EntitySystemWorld.Instance.Simulation = true;
                EntitySystemWorld.Instance.Tick();
            }
            if (krane != null)
            {
				krane.Update( delta );
				// Shows the button's pushed look while the magnet is on, and its active look
				// otherwise.
				if( krane.IsMagneting )
                {
					( window.Controls[ "Button" ] as Button ).PushControl.Visible = true;
					( window.Controls[ "Button" ] as Button ).PushControl.TopMost = true;
                }
                else
                {
					( window.Controls["Button"] as Button ).ActiveControl.Visible = true;
					( window.Controls["Button"] as Button ).ActiveControl.TopMost = true;
                }
            }
		}
	}
}
