/*
 * Runs a slide-in control window that aims and fires the catapult entity named "Katapulta_0".
 * OnAttach builds the window from its GUI file and parks it at Y = 1, wires the Button, Close and
 * two scroll bars, and turns entity simulation on. OnTick moves the window toward its designed
 * position or back down according to winStatus, and advances the entity world every frame. Closing
 * takes two HideForm calls: the first switches Shown to FadeOff, and the second comes from OnTick
 * once the window has slid past Y = 1, which hides the children and detaches the control.
 */
using System;
using Engine;
using Engine.FileSystem;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.SoundSystem;
using Engine.PhysicsSystem;
using Engine.UISystem;
using Engine.MapSystem;

using GameEntities;
using GameCommon;

namespace Game
{
	public class KatapultaWindow : Control
	{
        //Catapult instance
        HOKatapulta katapulta;

        //target window position
        ScaleValue targetVal;
        //window state
        WindowStatus winStatus;
        /// <summary>
        /// Child window loaded from ControlWindow.gui. It is the only control this class moves.
        /// </summary>
        Control window;

        float oldHorizontalValue;
        float oldVerticalValue;

        protected override void OnAttach()
        {
            base.OnAttach();

            //create window
            window = ControlDeclarationManager.Instance.CreateControl("Gui\\MyGUI\\ControlWindow.gui");

            winStatus = WindowStatus.WindowFadeOn;
            // The designed position becomes the slide-in target. The window starts at the same X
            // but Y = 1, the value OnTick treats as fully off-screen.
            targetVal = window.Position;
            ScaleValue startVal = targetVal;
            startVal.Value = new Vec2(startVal.Value.X, 1f);
            window.Position = startVal;

            Controls.Add(window);

            //set control events
            ((Button)window.Controls["Button"]).Click += new Button.ClickDelegate(MyButton_Click);
            ((Button)window.Controls["Close"]).Click += new Button.ClickDelegate(CloseButton_Click);

            //init catapult values
            katapulta = (HOKatapulta)Entities.Instance.GetByName("Katapulta_0");

            ScrollBar horiz = (ScrollBar)window.Controls["HorizScroll"];
            // Without a catapult, the horizontal bar falls back to -30..30 and the vertical bar to
            // -30..20, so the window still works with no catapult to drive.
            Range range = new Range();
            if (katapulta != null)
            {
                range = katapulta.HorizontalLimits;
                oldHorizontalValue = katapulta.HorizontalValue;
            }
            else
            {
                range.Minimum = -30.0f;
                range.Maximum = 30.0f;
            }
            horiz.ValueRange = range;
            horiz.ValueChange += (ScrollBar sender) =>
            {
                // Rounds the bar value to one decimal through text, so 12.347 becomes "12.3" and
                // then 12.3. Formatting and parsing both use the current culture, so the round
                // trip matches.
                float value = float.Parse(sender.Value.ToString("F1"));
                if (katapulta != null)
                    katapulta.SetHorizontalValue(value);
                return;
            };
            ScrollBar vert = (ScrollBar)window.Controls["VertScroll"];
            if (katapulta != null)
            {
                range = katapulta.VerticalLimits;
                oldVerticalValue = katapulta.VerticalValue;
            }
            else
            {
                range.Minimum = -30.0f;
                range.Maximum = 20.0f;
            }
            vert.ValueRange = range;
            vert.ValueChange += (ScrollBar sender) =>
            {
                float value = float.Parse(sender.Value.ToString("F1"));
                if (katapulta != null)
                    katapulta.SetVerticalValue(value);
                return;
            };

            if (katapulta != null)
            {
                horiz.Value = katapulta.GetHorizontalValue();
                vert.Value = katapulta.GetVerticalValue();

                // Pushes the catapult's current angles back through the setters, so the catapult
                // receives the same values the bars now show.
                katapulta.SetHorizontalValue(katapulta.GetHorizontalValue());
                katapulta.SetVerticalValue(katapulta.GetVerticalValue());
            }

            // Simulation is switched on here and again in OnCreate. This keeps the world running
            // even if one of the two runs first.
            EntitySystemWorld.Instance.Simulation = true;
        }

        protected override bool OnCreate()
        {
            bool result = base.OnCreate();

            EntitySystemWorld.Instance.Simulation = true;

            return result;
        }

        //send
        void MyButton_Click(object sender)
		{
            // The window starts sliding out and the executed-time counter is reset before the shot
            // is fired.
            HideForm();
            EntitySystemWorld.Instance.ResetExecutedTime();
            if (katapulta != null)
                katapulta.Fire();
		}

        void CloseButton_Click(object sender)
        {
            HideForm();
        }

		protected override bool OnKeyDown(KeyEvent e)
		{
			if (base.OnKeyDown(e))
				return true;

			// The 'w' key pauses or resumes the entity simulation without closing the window.
			if ((int)e.Key == 'w')
			{
				EntitySystemWorld.Instance.Simulation = !EntitySystemWorld.Instance.Simulation;
				return true;
			}

            if ((int)e.Key == (int)EKeys.Escape)
            {
                HideForm();
                return true;
            }

			return false;
		}

        public void HideForm()
        {
            // HideForm does nothing while winStatus is FadeOn or FadeOff, so a close request
            // during the slide-in is dropped.
            if (winStatus == WindowStatus.WindowShown )
            {
                winStatus = WindowStatus.WindowFadeOff;
            }
            else if ( winStatus == WindowStatus.WindowHidden)
            {
                //clear window and all childs
                foreach (Control childForm in Controls)
                {
                    childForm.Visible = false;
                }

                // Detaching happens only after the slide-out has finished and OnTick has set
                // winStatus to Hidden.
                SetShouldDetach();
            }
        }

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);

            if (winStatus == WindowStatus.WindowFadeOn)
            {
                ScaleValue pos = window.Position;
                Vec2 move = new Vec2(pos.Value);
                // The window rises 0.5 per unit of delta, so delta = 0.02 moves it by 0.01. It
                // stops exactly on the target Y and then becomes Shown.
                move.Y -= 0.5f * delta;

                if (move.Y < targetVal.Value.Y)
                {
                    move.Y = targetVal.Value.Y;
                    winStatus = WindowStatus.WindowShown;
                }
                pos.Value = move;
                window.Position = pos;
            }
            else if (winStatus == WindowStatus.WindowFadeOff)
            {
                ScaleValue pos = window.Position;
                Vec2 move = new Vec2(pos.Value);
                move.Y += 0.5f * delta;

                // After Y passes 1, winStatus becomes Hidden and HideForm runs again to hide and
                // detach. The final position is still written below.
                if (move.Y > 1f)
                {
                    winStatus = WindowStatus.WindowHidden;
                    HideForm();
                }
                pos.Value = move;
                window.Position = pos;
            }

            // The window ticks the entity world itself, so catapult movement and shots advance
            // while it is open.
            if (EntitySystemWorld.Instance != null)
                EntitySystemWorld.Instance.Tick();
        }
	}
}
