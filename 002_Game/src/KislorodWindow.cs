/*
 * Runs a timing puzzle on top of PuzzleTemplate. "Start" makes the arrow sweep back and forth
 * across the scale, and "Ok" stops it and tests whether its X lies in the zone of the current
 * "FinishN" control. A hit reveals "BubbleN", advances the bubble count, moves the zone to the
 * next Finish control and raises the sweep speed by 50. A miss swaps the hint text to retry.
 * OnTick sways the hand images and moves the arrow while a sweep is running. Both buttons first
 * call TestForAvatarDialog and do nothing while enabled is false.
 */
using System;
using Engine;
using Engine.Renderer;
using Engine.MathEx;
using Engine.UISystem;
using Engine.SoundSystem;
using Engine.Utils;
using GameCommon;

namespace Game
{
	public class KislorodWindow :PuzzleTemplate
	{
		/// <summary>
		/// Sway phase for the hands; it grows by 6 per unit of delta.
		/// </summary>
		float angle = 0f;

		/// <summary>
		/// True only between Start and Ok; OnTick moves the arrow only then.
		/// </summary>
		bool coocking = false;
		Control arrow = null;
		Control shkala = null;
		Control finish = null;
		
		/// <summary>
		/// big_range is the arrow's travel span; small_range is the current hit zone.
		/// </summary>
		Range big_range = new Range();
		Range small_range = new Range();

		/// <summary>
		/// speed is the sweep magnitude; dir is the signed velocity, flipped at each end of
		/// big_range.
		/// </summary>
		int speed = 300;
		int dir = 300;
		
		Control hand0;
		Control hand1;
		/// <summary>
		/// Centre of the sway, taken from hand0 and used for both hands.
		/// </summary>
		Control.ScaleValue handOrigPos;

		/// <summary>
		/// Count of hits so far, and also the index of the next Finish and Bubble controls.
		/// </summary>
		int bubble = 0;

		
		
		public KislorodWindow()
		{
			resourceName = "Gui\\MyGUI\\KislorodPuzzle.gui";
		}
		
		protected override void OnAttach()
		{
			base.OnAttach();
			
			
			((Button)window.Controls["Start"]).Click += new Button.ClickDelegate(ClickFire);
			((Button)window.Controls["Ok"]).MouseDown += new MouseButtonDelegate(ClickOK);

			arrow = window.Controls["Strelka"];
			shkala = window.Controls["Shkala"];

			hand0 = window.Controls["Hand0"];
			hand1 = window.Controls["Hand1"];
			if(hand0 != null)
				handOrigPos = hand0.Position;

			if (shkala != null && arrow != null)
			{
				big_range.Minimum = shkala.Position.Value.X;
				// Subtracting the arrow's width keeps its right edge inside the scale. For
				// example, scale X 0.2, width 0.5 and arrow width 0.05 give a range of 0.2 to
				// 0.65.
				big_range.Maximum = big_range.Minimum + shkala.Size.Value.X - arrow.Size.Value.X;
			}

			RecalcFinish(bubble);
			ShowError(false);
		}

		void RecalcFinish(int a_value)
		{
			if (finish != null)
				finish.Visible = false;

			// When no Finish control has this index, finish becomes null and small_range keeps its
			// previous bounds.
			finish = window.Controls["Finish" + a_value.ToString()];
			if (finish != null && arrow != null)
			{
				finish.Visible = true;
				// The zone starts half an arrow width before the target's left edge and ends at
				// its right edge. The test uses the arrow's left X with strict comparisons.
				small_range.Minimum = finish.Position.Value.X - arrow.Size.Value.X / 2.0f;
				small_range.Maximum = finish.Position.Value.X + finish.Size.Value.X;
			}

			// For example, bubble 2 gives 400. The new speed takes effect when Reset copies it
			// into dir.
			speed = 300 + a_value * 50;
		}

		bool IsBubbleReady()
		{
			if (arrow != null && shkala != null)
			{
				Control.ScaleValue pos = arrow.Position;
				Vec2 p = pos.Value;
				if (p.X > small_range.Minimum && p.X < small_range.Maximum)
					return true;
			}

			return false;
		}
		
		protected override void Reset()
		{
			base.Reset();
			
			// Reset puts the arrow at the left end of its travel, moving right.
			Control.ScaleValue pos = arrow.Position;
			Vec2 p = pos.Value;
			p.X = big_range.Minimum;
			dir = speed;
			pos.Value = p;
			arrow.Position = pos;
		}

		private void ClickFire(object sender)
		{
			TestForAvatarDialog();
			if (!enabled) return;

			hand1.Visible = true;
			hand0.Visible = false;
			coocking = true;
			Reset();

			ShowError(false);
		}
		
		private void ClickOK(Control sender, EMouseButtons button)
		{
			TestForAvatarDialog();
			if (!enabled) return;

			hand1.Visible = false;
			hand0.Visible = true;
			if (coocking)
			{	
				coocking = false;

				if (IsBubbleReady())
				{					
					ShowControl(window.Controls["Bubble" + bubble.ToString()]);
					// The bubble shown uses the index before the increment; the zone moves to the
					// next index.
					RecalcFinish(++bubble);
				
					TestForComplite();
				}
				else
				{
					ShowError(true);
				}

				// Runs after both hits and misses, so every attempt restarts from the left.
				Reset();				
			}
		}
		
		protected bool TestForComplite()
		{
			// Needs five hits, Bubble0 through Bubble4.
			if (bubble > 4)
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
			
			if (hand0 != null && hand1 != null)
			{
				angle += delta * 6;
				Control.ScaleValue pos = hand0.Position;
				Vec2 p = pos.Value;
				// Both hands get the same offset, so whichever one is visible sways identically,
				// within 6 units of the origin.
				p.X = handOrigPos.Value.X + MathFunctions.Sin(angle) * 6;
				pos.Value = p;
				hand0.Position = pos;

				pos = hand1.Position;
				p = pos.Value;
				p.X = handOrigPos.Value.X + MathFunctions.Sin(angle) * 6;
				pos.Value = p;
				hand1.Position = pos;

			}

			if (coocking)
			{
				if (arrow != null && shkala != null)
				{

					Control.ScaleValue pos = arrow.Position;
					Vec2 p = pos.Value;
					p.X += delta * dir;


					// Clamps to the end that was passed and reverses direction, so the arrow
					// bounces between the bounds.
					if (p.X > big_range.Maximum) { p.X = big_range.Maximum; dir = -speed; }
					if (p.X < big_range.Minimum) { p.X = big_range.Minimum; dir = speed; }
					
					pos.Value = p;
					arrow.Position = pos;
				}				
			}
		}
		
		/// <summary>
		/// With true, "ReTry" is shown and "Try" hidden; false does the opposite. Either one may be
		/// absent.
		/// </summary>
		private void ShowError(bool yes)
		{
			Control q = window.Controls["Quest"];
			if (q != null)
			{
				Control t = q.Controls["Try"];
				Control r = q.Controls["ReTry"];

				if(t != null)
					t.Visible = !yes;

				if(r != null)
					r.Visible = yes;

			}
		}
	}
}
