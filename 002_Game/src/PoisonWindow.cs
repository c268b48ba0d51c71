/*
 * Runs a timing puzzle. After Start, the Strelka control slides back and forth across the Shkala
 * bar each tick. Pressing Ok stops it and checks whether it lies in a window around a randomly
 * placed FinishTarget. Each hit reveals the next Zmeia control, moves the target and can raise the
 * arrow speed, while a miss shows the reset button. OnAttach must run first, because it fills the
 * ranges and control fields that RecalcFinish, ResetArrow and OnTick read, and the seventh hit
 * completes the puzzle.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using Engine.EntitySystem;
using GameEntities;
using Game;


namespace Game
{
	public class PoisonWindow : PuzzleTemplate
	{
		/// <summary>
		/// True between Start and Ok; only then does OnTick move the arrow and only then does Ok
		/// judge a hit.
		/// </summary>
		bool coocking = false;
        /// <summary>
        /// Number of hits so far; it names the next Zmeia control to show and feeds the speed
        /// formula, and is clamped to 6 once the puzzle completes.
        /// </summary>
        int snake = 0;
        /// <summary>
        /// speed is the arrow's pace per second; dir is its signed current velocity, reversed at
        /// each end of big_range.
        /// </summary>
        int speed = 250, dir = 250;
        /// <summary>
        /// big_range bounds the arrow's left X, small_range is the X span counted as a hit, and
        /// valid_range is where the target may be placed.
        /// </summary>
        Range big_range, small_range;
        Range valid_range;

        Control arrow, shkala, hand0, hand1;
        Control target;

        /// <summary>
        /// Taken from hand0 and used as the sway centre for both hands.
        /// </summary>
        Control.ScaleValue handOrigPos;

		float angle = 0;
		float angle2 = 0;

		public PoisonWindow()
		{
			resourceName = "Gui\\MyGUI\\PoisonPuzzle.gui";
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			(window.Controls["Start"] as Button).Click += ClickStart;
            (window.Controls["Ok"] as Button).MouseDown += ClickOK;
            arrow = window.Controls["Strelka"];
            shkala = window.Controls["Shkala"];
            hand0 = window.Controls["Hand0"];
            hand1 = window.Controls["Hand1"];

            if (hand0 != null)
            {
                handOrigPos = hand0.Position;
            }

            if (shkala != null && arrow != null)
            {
                big_range.Minimum = shkala.Position.Value.X;
                // Subtracting the arrow width keeps its right edge on the bar: bar X 100, width
                // 400 and arrow width 20 give 100 to 480.
                big_range.Maximum = big_range.Minimum + shkala.Size.Value.X - arrow.Size.Value.X;
            }

            target = window.Controls["FinishTarget"];
            if (target != null)
            {
                target.Visible = false;
                // Keeps the target one target width clear of the left end and 1.5 widths clear of
                // the right; bar X 100, width 400 and target width 40 give 140 to 440.
                valid_range.Minimum = shkala.Position.Value.X + target.Size.Value.X;
                valid_range.Maximum = shkala.Position.Value.X + shkala.Size.Value.X - target.Size.Value.X * 1.5f;
            }

            ResetArrow();
            RecalcFinish();
		}

        void RecalcFinish()
        {
           // Puts the target at a random X in valid_range, then sets the hit window from 0.2
           // target widths left of its left edge to 1.2 widths right of it, so a target at 300
           // with width 50 accepts 290 to 360.
           var pos = target.Position;
           var val = pos.Value;
           val.X = Utilites.GetRandomNumber(valid_range.Minimum, valid_range.Maximum);
           pos.Value = val;
           target.Position = pos;
            if (target != null)
            {
                small_range.Minimum = target.Position.Value.X - target.Size.Value.X * 0.2f;
                small_range.Maximum = target.Position.Value.X + target.Size.Value.X * 1.2f;
            }

			// snake is read before TestForComplite increments it, so the first two rounds run at
			// 250, the third at 260, and so on.
			speed = 250 + snake * 10;
        }

		bool IsSnakeReady()
		{
			if (arrow != null && shkala != null)
			{				
				var pos = arrow.Position;
				var val = pos.Value;
				// Tests the arrow's left X against the hit window inclusively.
				if (val.X >= small_range.Minimum && val.X <= small_range.Maximum)
				{
					return true;
				}
				else
					return false;
			}
			return false;
		}

        protected override void Reset()
        {
			
			{
                // Disables the button inside the ResetButton container before the base reset.
                Button button = Controls[Name + "\\ResetButton\\ResetButton"] as Button;
				if (button != null)
					button.Enable = false;
			}
            base.Reset();

            ResetArrow();
            HideControl(Name + "\\ResetButton");
        }

        protected void ResetArrow()
        {
            var pos = arrow.Position;
            var val = pos.Value;
            // Sends the arrow to the left end, moving right at the current speed.
            val.X = big_range.Minimum;
            dir = speed;
            pos.Value = val;
            arrow.Position = pos;
        }

        void ClickStart(object sender)
		{
            // Returns early if enabled is false after TestForAvatarDialog; otherwise it swaps the
            // hand images, shows the target and restarts the arrow.
            TestForAvatarDialog();
            if (!enabled)
            {
                return;
            }
            hand1.Visible = true;
            hand0.Visible = false;
			coocking = true;
            target.Visible = true;

            ResetArrow();
            HideControl(Name + "\\ResetButton");
        }

		void ClickOK(Control sender, EMouseButtons button)
		{
            TestForAvatarDialog();
            if (!enabled)
            {
                return;
            }

            hand1.Visible = false;
            hand0.Visible = true;

            target.Visible = false;
			// Outside a running round, Ok only swaps the hands and hides the target.
			if (coocking)
			{
				coocking = false;
				if (IsSnakeReady())
				{					
                    // The control shown is numbered by the hits made before this one, so hits
                    // reveal Zmeia0 to Zmeia6 in turn.
                    ShowControl(window.Controls["Zmeia" + snake.ToString()]);
                    RecalcFinish();
					
                    TestForComplite();
				}
                else
                {
                    ShowControl(Name + "\\ResetButton");
                }

                // After a hit or a miss the arrow waits at the left end until Start runs again.
                ResetArrow();
			}
		}

        protected bool TestForComplite()
        {
            // The seventh hit takes snake from 6 to 7, which completes the puzzle and clamps snake
            // back to 6.
            if(++snake > 6)
            {
                snake = 6;
                hand1.Visible = false;
                hand0.Visible = false;
                PuzzleComplete(1.0f);
                return true;
            }
            return false;
        }

		protected override void OnTick(float delta)
        {
            base.OnTick(delta);

            if (!enabled)
            {
                return;
            }

            if (hand0 != null && hand1 != null)
            {
                // Both hands sway ±6 units around hand0's original X at 6 radians per second,
                // about one swing every 1.05 seconds.
                angle2 += delta * 6.0f;
                var pos = hand0.Position;
                var val = pos.Value;
                val.X = handOrigPos.Value.X + MathFunctions.Sin(angle2) * 6;
                pos.Value = val;
                hand0.Position = pos;

                pos = hand1.Position;
                val = pos.Value;
                val.X = handOrigPos.Value.X + MathFunctions.Sin(angle2) * 6;
                pos.Value = val;
                hand1.Position = pos;
            }


            if (coocking)
            {
                if (arrow != null && shkala != null)
                {
                    var pos = arrow.Position;
                    var val = pos.Value;
                    // Moves the arrow by dir times frame time; on passing either end of big_range
                    // it is clamped there and reversed, so it bounces between the ends.
                    val.X += delta * dir;
                    if (val.X > big_range.Maximum)
                    {
                        val.X = big_range.Maximum;
                        dir = -speed;
                    }
                    if (val.X < big_range.Minimum)
                    {
                        val.X = big_range.Minimum;
                        dir = speed;
                    }
                    pos.Value = val;
                    arrow.Position = pos;
                }

                if (IsSnakeReady())
                {
                    angle += delta * 20.0f;
                }
            }   
        }
	}
}
