/*
 * Runs a find-the-items puzzle with five item groups (Star, Nynchaki, Kimano, Passport, Sword),
 * each tracked by an on-screen counter driven by GameMap screen messages. Clicking an item hides
 * and disables it and recounts its group. The puzzle completes once every group icon is disabled.
 */
using System;
using GameEntities;

namespace Game
{
	public class LypaWindow : PuzzleTemplate
	{
        public LypaWindow()
		{
            resourceName = @"Gui\MyGUI\LypaPuzzle.gui";
		}

        /// <summary>
        /// Counts the still-enabled items named a_name-01 to a_name-03 and posts the total. For
        /// example, with Star-02 already clicked it posts counter_update:Star,2. At zero the
        /// group's ico_ control is hidden and disabled, which TestForComplite relies on.
        /// </summary>
        protected void CounterUpdate(string a_name)
        {
            int counter = 0;

            for (int i = 1; i < 4; i++)
            {
                string s = a_name + "-0" + i;
                Engine.UISystem.Control control = window.Controls[s];
                if (control != null && control.Enable)
                {
                    counter++;
                }
            }

            GameMap.Instance.AddScreenMessage("counter_update:" + a_name + "," + counter);

            if (counter == 0)
            {
                string ico = "ico_" + a_name;
                Engine.UISystem.Control ctr = window.Controls[ico];
                if (ctr != null)
                {
                    HideControl(ctr);
                    ctr.Enable = false;
                }
            }
        }

		protected override void OnAttach()
		{
			base.OnAttach();

            ShowBG();
            m_extraPos = m_origPos;
            MoveWindow(0);

            // Registers one counter per group with GameMap; Closed removes them all together.
            GameMap.Instance.AddScreenMessage("counter_add:Star, 30, 190, 3");
            GameMap.Instance.AddScreenMessage("counter_add:Nynchaki, 30, 250, 3");
            GameMap.Instance.AddScreenMessage("counter_add:Kimano, 30, 310, 3");
            GameMap.Instance.AddScreenMessage("counter_add:Passport, 30, 370, 3");
            GameMap.Instance.AddScreenMessage("counter_add:Sword, 30, 430, 3");

			foreach (Engine.UISystem.Control control in Controls[Name].Controls)
			{
                // Only item controls get the handler; the ico_ controls do not match these
                // prefixes.
                if (control.Name.StartsWith("Kimano") || control.Name.StartsWith("Nynchaki") ||
                    control.Name.StartsWith("Star") || control.Name.StartsWith("Passport") ||
                    control.Name.StartsWith("Sword"))
				{
					control.MouseDown +=
                    delegate(Engine.UISystem.Control sender, Engine.EMouseButtons button)
					{
                        Engine.MathEx.Vec2 vec2 = Engine.EngineApp.Instance.MousePosition;
                        // Acts only on a left click inside the control while it is still enabled,
                        // so each item counts once.
                        if (sender.GetScreenRectangle().IsContainsPoint(vec2) &&
                            button == Engine.EMouseButtons.Left &&
                            sender.Enable)
                        {
                            HideControl(sender);
                            sender.Enable = false;

                            // The group comes from the control's Text, not its Name, so each
                            // item's text must be its group name.
                            CounterUpdate(sender.Text);
                            TestForComplite();
                        }
					};
				}
			}
		}

        protected override void Closed()
        {
            base.Closed();
            GameMap.Instance.AddScreenMessage("counter_fast_remove_all");
            HideBG();
        }

        protected bool TestForComplite()
        {
            bool complite = true;

            // The puzzle completes only when no ico_ control remains enabled, meaning every group
            // counter has reached zero.
            foreach (Engine.UISystem.Control control in Controls[Name].Controls)
            {
                if (control.Name.Contains("ico_"))
                {
                    if (control.Enable)
                    {
                        complite = false;
                    }
                }
            }

            if (complite)
            {
                PuzzleComplete(1.0f);
            }

            return false;
        }

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);
        }

	}
}
