/*
 * Runs a timed dance puzzle. Start triggers the Dancer_Src entity and opens a 60-second round.
 * During the round each control whose name starts with Button sets the Dancer_Dest entity's
 * animation to its own text. OnTick counts the time down while active. TestForComplite fails the
 * round once the right flag is cleared through its public setter, or calls PuzzleComplete when
 * time runs out. Closing resets Dancer_Dest to Idle with status 0.
 */
using System;

using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.UISystem;
using GameEntities;

namespace Game
{
    public class DancerWindow : PuzzleTemplate
    {
        private float time = 60;

		/// <summary>
		/// ClickStart sets this back to true, and TestForComplite fails the round as soon as it is
		/// false.
		/// </summary>
		private bool right = true;
		public bool Right
		{
			get { return right; }
			set { right = value; }
		}

		private bool active;


        public DancerWindow(string a_name)
        {
			resourceName = resourcePath + a_name;
			active = false;
        }




		protected override void OnAttach()
		{
			base.OnAttach();

			((Engine.UISystem.Button)window.Controls["Start"]).Click += ClickStart;

			foreach (Engine.UISystem.Control control in base.Controls[Name].Controls)
			{
				if (!control.Name.StartsWith(@"Button"))
					continue;

				// The clicked button's Text is used as the animation name for Dancer_Dest.
				Engine.UISystem.Button b = control as Engine.UISystem.Button;
				if (b != null)
					b.Click += (sender) =>
					{
						SetDestDancer(sender.Text);
					};
			}

			// Buttons stay disabled until ClickStart, and SetDestDancer also ignores clicks while
			// inactive.
			EnableButtons(false);
		}

		private void ClickStart(object sender)
		{
			HOCollected dsrc = Engine.EntitySystem.Entities.Instance.GetByName("Dancer_Src") as HOCollected;
			if (dsrc != null)
			{
				dsrc.doAction();
				time = 60;
				right = true;
				active = true;
				EnableButtons(true);
				ShowControl(Name + "\\Info");
				HideControl(Name + "\\Error");
			}
		}

		protected override void Closed()
		{
			HOCollected dest = Engine.EntitySystem.Entities.Instance.GetByName("Dancer_Dest") as HOCollected;
			if (dest != null)
			{
				dest.Status = 0;
				dest.SetAnimation("Idle");
			}
		}

		private void EnableButtons(bool a_enable)
		{
			foreach (Engine.UISystem.Control control in base.Controls[Name].Controls)
			{
				if (!control.Name.StartsWith(@"Button"))
					continue;
				control.Enable = a_enable;
			}
		}

		private void SetDestDancer(string a_animation)
		{
			if (!active)
				return;

			HOCollected dest = Engine.EntitySystem.Entities.Instance.GetByName("Dancer_Dest") as HOCollected;
			if (dest != null)
			{
				dest.TextUserData = a_animation;
				dest.SetAnimation(a_animation, false);
				dest.Status = 1;
			}

		}

        protected bool TestForComplite()
        {
			if (!right)
			{
				active = false;
				window.Controls["Time\\Counter"].Text = "00";
				HideControl(Name + "\\Info");
				ShowControl(Name + "\\Error");
				HOCollected dest = Engine.EntitySystem.Entities.Instance.GetByName("Dancer_Dest") as HOCollected;
				if (dest != null)
					dest.Status = 0;
				EnableButtons(false);
				return false;
			}
			else if (time > 0)
			{
				// The "00" format rounds, so 59.6 seconds shows "60" and 0.4 shows "00".
				window.Controls["Time\\Counter"].Text = time.ToString("00");
				return false;
			}
		    // Reached only with right still true once the time has dropped to zero or below.
		    EnableButtons(false);
	        PuzzleComplete();
			active = false;
			return true;

        }

		protected override void OnTick(float delta)
		{

			base.OnTick(delta);
			if (!active)
				return;

			time -= delta;
			TestForComplite();
		}

    }
}
