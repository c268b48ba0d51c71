/*
 * Runs a sequence puzzle of eight pieces, Part1 to Part8, that must be clicked in number order. A
 * correct click hides the piece and shows its zPart counterpart. A wrong one reveals the reset
 * panel, whose button leads to Reset, which restores every piece and the sequence. Clicking the
 * eighth piece completes the puzzle.
 */
using System;

namespace Game
{
	public class PicHorseWindow : PuzzleTemplate
	{
		/// <summary>
		/// Number of the next piece to accept, from 1 to 8; reaching 9 means all pieces are placed.
		/// </summary>
		private int currentPiece = 1;

		public PicHorseWindow()
		{
            resourceName = @"Gui\MyGUI\PicHorsePuzzle.gui";
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			ResetParts();

			foreach (Engine.UISystem.Control control in Controls["PicHorsePuzzle"].Controls)
			{
				if (control.Name.StartsWith("Part"))
				{
					control.MouseDown +=
                    delegate(Engine.UISystem.Control sender, Engine.EMouseButtons button)
					{
						// Every press first closes a shown avatar dialog and the error label, and
						// swaps a visible reset panel back to the info text.
						TestForAvatarDialog();
                        HideControl(Name + "\\Error");

                        Engine.UISystem.Control res = Controls[Name + "\\ResetButton"];
                        if (res != null && res.Visible)
                        {
                            HideControl(Name + "\\ResetButton");
                            ShowControl(Name + "\\Info");
                        }

                        Engine.MathEx.Vec2 vec2 = Engine.EngineApp.Instance.MousePosition;
                        // The piece counts only when the cursor hits an opaque pixel of its mask,
                        // with the left button, while the piece is still enabled.
                        if (sender.GetScreenRectangle().IsContainsPoint(vec2) &&
                             PixelCollisionDetect(sender) &&
                             button == Engine.EMouseButtons.Left &&
                            sender.Enable)
                        {
                            string s = sender.Name;
                            // Piece number from the name, e.g. Part5 gives 5; if what remains is
                            // not a number, int.Parse throws.
                            s = s.Replace("Part", "");
                            int i = int.Parse(s);
                            if (i == currentPiece)
                            {
                                HideControl(sender);
                                sender.Enable = false;

                                string zPartName = @"PicHorsePuzzle\z" + sender.Name;
                                ShowControl(Controls[zPartName]);
                                currentPiece++;

                                TestForComplite();
                            }
                            else
                            {
                                // Out of order: show the reset panel and enable its button;
                                // nothing else changes until Reset.
                                ShowControl(Name + "\\ResetButton");

                                Engine.UISystem.Button btn = Controls[Name + "\\ResetButton\\ResetButton"] as Engine.UISystem.Button;
                                if (btn != null)
                                    btn.Enable = true;
                            }
                        }
					};
				}
			}
		}

        protected override void Reset()
        {
            // Disable the reset button before restoring the pieces.
            Engine.UISystem.Button btn = Controls[Name + "\\ResetButton\\ResetButton"] as Engine.UISystem.Button;
            if (btn != null)
                btn.Enable = false;

            base.Reset();
            ResetParts();
            HideControl(Name + "\\ResetButton");
        }

        protected void ResetParts()
        {
            Engine.UISystem.Button btn = Controls[Name + "\\ResetButton\\ResetButton"] as Engine.UISystem.Button;
            if (btn != null)
                btn.Enable = false;

            // Assumes all eight Part and zPart controls exist under PicHorsePuzzle; a missing one
            // throws here.
            for (int i = 1; i <= 8; i++)
            {
                Controls["PicHorsePuzzle\\zPart" + i.ToString()].Visible = false;
                Controls["PicHorsePuzzle\\Part" + i.ToString()].Visible = true;
                Controls["PicHorsePuzzle\\Part" + i.ToString()].Enable = true;
                SetAlpha(Controls["PicHorsePuzzle\\Part" + i.ToString()], 1.0f);
            }

            currentPiece = 1;
        }

        protected bool TestForComplite()
        {
            if (currentPiece > 8)
            {
                PuzzleComplete();
                return true;
            }

            return false;
        }

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);
            UnCaptureAll(this);
        }
    }
}
