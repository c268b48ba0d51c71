/*
 * Runs a timing puzzle. The fire button starts an arrow sweeping back and forth across a scale,
 * and the OK button stops it. If the arrow then lies inside the current "Finish" marker's range, a
 * "Bulka" control appears and a faster round begins with the next marker. A miss hides Info and
 * shows ResetButton. After three hits the puzzle completes. OnTick moves the arrow, sways the
 * hands and shakes the pot while the arrow is on target, and it does nothing while enabled is
 * false.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;
using Engine.MapSystem;
using GameCommon;
using GameEntities;

namespace Game
{
	public class KaminWindow : PuzzleTemplate
	{
        /// <summary>
        /// True from a fire click until the next OK click; only then does OnTick move the arrow.
        /// </summary>
        private bool coocking = false;
        private Control arrow;
        private Control shkala = null;
        private Control finish = null;
        private Control kastrula = null;
        private Control hand0 = null;
        private Control hand1 = null;
        private Control.ScaleValue handOrigPos;
        /// <summary>
        /// Number of successful rounds; it is also the suffix of the next "Finish" and "Bulka"
        /// control names.
        /// </summary>
        private int bulka = 0;
        private float angle = 0;
        private float angle2 = 0;

        private Vec2 origKastrulaPos;

        /// <summary>
        /// big_range limits the arrow's travel; small_range is the target zone the arrow must be in
        /// when OK is clicked.
        /// </summary>
        private Range big_range = new Range();
        private Range small_range = new Range();

        /// <summary>
        /// speed is the sweep speed for the current round; dir is the signed velocity, per second,
        /// that OnTick applies.
        /// </summary>
        private int speed = 300;
        private int dir = 300;

		public KaminWindow()
		{
            resourceName = @"Gui\MyGUI\KaminPuzzle.gui";
		}

        protected override void OnAttach()
        {
            base.OnAttach();

            ((Button)window.Controls[@"buttonFire"]).Click += new Button.ClickDelegate(ClickFire);
            ((Button)window.Controls[@"buttonOk"]).MouseDown += new Control.MouseButtonDelegate(ClickOK);

            arrow = window.Controls[@"Strelka"];

            shkala = window.Controls[@"Shkala"];

            kastrula = window.Controls[@"Kastrula"];

            hand0 = window.Controls[@"Hand0"];
            hand1 = window.Controls[@"Hand1"];
            if (hand0 != null)
                handOrigPos = hand0.Position;

            if (shkala != null && arrow != null)
            {
                big_range.Minimum = shkala.Position.Value.X;
                // The arrow's width is subtracted so its right edge stays on the scale. Example:
                // scale at x 0.2, width 0.5, arrow width 0.02 gives 0.2 to 0.68.
                big_range.Maximum = big_range.Minimum + shkala.Size.Value.X - arrow.Size.Value.X;
            }

            RecalcFinish(bulka);
                       
            if (kastrula != null)
                origKastrulaPos = kastrula.Position.Value;
        }

        private void RecalcFinish(int a_value)
        {
            //hide old point
            if (finish != null)
                finish.Visible = false;


            // If no control has this name, the old marker stays hidden and small_range keeps its
            // previous limits.
            finish = window.Controls[@"Finish" + a_value.ToString()];
            if (finish != null && arrow != null)
            {
                finish.Visible = true;
                // The zone starts half an arrow width left of the marker. Example: marker at 0.5,
                // width 0.05, arrow 0.02 gives the open interval 0.49 to 0.55.
                small_range.Minimum = finish.Position.Value.X - arrow.Size.Value.X / 2;
                small_range.Maximum = finish.Position.Value.X + finish.Size.Value.X;
            }

            // Each hit makes the arrow faster: 300, then 350, then 400.
            speed = 300 + a_value * 50;

        }

        private bool IsBulkaReady()
        {
            if (arrow != null && shkala != null)
            {
                Vec2 v = arrow.Position.Value;
                if ((v.X > small_range.Minimum) && (v.X < small_range.Maximum))
                {
                    return true;
                }
            }
            return false;


        }

        protected override void Reset()
        {
            base.Reset();
            SetShouldDetach();
            GameEntities.GameMap.Instance.AddScreenMessage(@"wnd:Kamin");
        }

        protected void ResetArrow()
        {
            // Each round starts at the left end and moves right at the current round's speed.
            Control.ScaleValue p = arrow.Position;
            Vec2 v = p.Value;
            v.X = big_range.Minimum;
            dir = speed;
            p.Value = v;
            arrow.Position = p;
        }

        private void ClickFire(object sender)
        {
            // enabled is checked after TestForAvatarDialog; while it is false, both buttons have
            // no effect.
            TestForAvatarDialog();

            if (!enabled)
                return;

            hand1.Visible = true;
            hand0.Visible = false;
            coocking = true;
            ResetArrow();
        }

        private void ClickOK(Control sender, EMouseButtons button)
        {
            TestForAvatarDialog();
            if (!enabled)
                return;

            hand1.Visible = false;
            hand0.Visible = true;
            // A round is judged only while cooking is true; an OK click with no running round only
            // swaps the hands.
            if (coocking)
            {
                coocking = false;
                if (IsBulkaReady())
                {
                    ShowControl(window.Controls[@"Bulka" + bulka.ToString()]);
                    bulka++;
                    RecalcFinish(bulka);
                    TestForComplite();
                }
                else
                {
                    HideControl(this.Name + @"\Info");
                    ShowControl(this.Name + @"\ResetButton");
                }

            }
        }

        protected bool TestForComplite()
        {
            if (bulka > 2)
            {
                hand1.Visible = false;
                hand0.Visible = false;
                PuzzleComplete(1);
                return true;
            }
            return false;
        }

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);

            if (!enabled)
                return;

            if ((hand0 != null) && (hand1 != null))
            {
                //hand animation
                angle2 += delta * 6;
                Control.ScaleValue hp = hand0.Position;
                Vec2 v = hp.Value;
                // Both hands sway around hand0's original X, up to 6 units either way; hand1 also
                // uses hand0's origin.
                v.X = handOrigPos.Value.X + Engine.MathEx.MathFunctions.Sin(angle2) * 6;
                hp.Value = v;
                hand0.Position = hp;
                Control.ScaleValue hp2 = hand1.Position;
                Vec2 v2 = hp2.Value;
                v2.X = handOrigPos.Value.X + Engine.MathEx.MathFunctions.Sin(angle2) * 6;
                hp2.Value = v2;
                hand1.Position = hp2;
            }

            if (coocking)
            {
                if (arrow != null && shkala != null)
                {
                    Control.ScaleValue p = arrow.Position;
                    Vec2 v = p.Value;
                    // The arrow bounces at either end, clamped and reversed. Example: at speed
                    // 300, a 0.016 s tick moves it 4.8 units.
                    v.X += delta * dir;
                    if (v.X > big_range.Maximum)
                    {
                        v.X = big_range.Maximum;
                        dir = -speed;
                    }
                    if (v.X < big_range.Minimum)
                    {
                        v.X = big_range.Minimum;
                        dir = +speed;
                    }
                    p.Value = v;
                    arrow.Position = p;
                }

                if (IsBulkaReady())
                {
                    angle += delta * 20;
                    if (kastrula != null)
                    {
                        Control.ScaleValue p = kastrula.Position;
                        Vec2 v = p.Value;
                        // While the arrow is on target, the pot jumps to random offsets around its
                        // original position each tick; it is not moved back when the arrow leaves.
                        v.X = origKastrulaPos.X + World.Instance.Random.NextFloatCenter();
                        v.Y = origKastrulaPos.Y + World.Instance.Random.NextFloatCenter();
                        p.Value = v;
                        kastrula.Position = p;
                    }
                }
            }
		}
	}
}
