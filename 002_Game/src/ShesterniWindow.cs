/*
 * A gear-sliding puzzle built on the puzzle template. Controls whose names start with "Piece" can
 * be clicked to swap places with a helper piece that acts as the gap; the swap happens only if the
 * two are less than 40 units apart. The clicked piece then glides into place over later ticks. On
 * attach the pieces are shuffled by repeated instant swaps with the helper. After every finished
 * move, the gears are recomputed by a flood fill from "PieStart" through pieces less than 49 units
 * apart, with the spin direction alternating each step. Enabled gears spin every tick. The puzzle
 * completes once every "PiecFinish" control is enabled.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;
using Engine.SoundSystem;

namespace Game
{
    public class ShesterniWindow : PuzzleTemplate
    {

        /// <summary>
        /// The gap piece: every move swaps with it.
        /// </summary>
        private Control helperItem = null;
        /// <summary>
        /// The piece currently gliding. While it is set, Swap and SwapSafe refuse new moves.
        /// </summary>
        private Control controlledItem = null;

        private Vec2 srcPos;
        private Vec2 destPos;
        /// <summary>
        /// Glide progress from 0 to 1 between srcPos and destPos.
        /// </summary>
        private float coef = 0.0f;
        /// <summary>
        /// Accumulated spin angle shared by all enabled gears.
        /// </summary>
        private float angle = 0.0f;

        public ShesterniWindow()
        {
            resourceName = @"Gui\MyGUI\ShturvalPuzzle.gui";
        }

        /// <summary>
        /// Same naming as the template's string constructor: the resource path plus the argument,
        /// with Name set to the bare argument.
        /// </summary>
        public ShesterniWindow(string a_resource)
        {
            resourceName = resourcePath + a_resource;
            Name = a_resource;
        }

        protected override void OnAttach()
        {
            base.OnAttach();

            helperItem = window.Controls["PieceHelper"];

            foreach (Control control in Controls[Name].Controls)
            {
                if (control.Name.StartsWith("Piece"))
                {
                    control.MouseDown += 
                        delegate(Control sender, EMouseButtons button)
                        {
                            Vec2 mousePosition = EngineApp.Instance.MousePosition;

                            // The test uses this window's screen rectangle rather than the
                            // piece's, together with the left button.
                            if (GetScreenRectangle().IsContainsPoint(mousePosition) && (button == EMouseButtons.Left))
                            {
                                SwapSafe(helperItem, sender);
                            }
                        };
                }
            }

            // Shuffle: 250 rounds in which every piece near the helper trades places with it. The
            // helper moves after each swap, so later pieces in the same round compare against its
            // new spot.
            for (int i = 0; i < 250; i++)
            {
                foreach (Control control in Controls[Name].Controls)
                {
                    if (control.Name.StartsWith("Piece") && control != helperItem)
                    {
                        Swap(helperItem, control);
                    }
                }
            }

            EnableGears();
        }

        protected void SwapSafe(Control a_control1, Control a_control2)
        {
            if (controlledItem != null)
                return;
            ScaleValue sv1 = a_control1.Position;
            ScaleValue sv2 = a_control2.Position;
            Vec2 pos1 = sv1.Value;
            Vec2 pos2 = sv2.Value;
            if ((pos2 - pos1).Length() < 40)
            {
                // The helper jumps to the clicked piece's spot at once. The piece itself glides
                // from its old spot to the helper's former spot.
                srcPos = a_control2.Position.Value;
                destPos = a_control1.Position.Value;
                coef = 0.0f;
                controlledItem = a_control2;

                a_control1.Position = a_control2.Position;
            }
        }

        protected void Swap(Control a_control1, Control a_control2)
        {
            if (controlledItem != null)
                return;
            ScaleValue sv1 = a_control1.Position;
            ScaleValue sv2 = a_control2.Position;
            Vec2 pos1 = sv1.Value;
            Vec2 pos2 = sv2.Value;
            if ((pos2 - pos1).Length() < 40)
            {
                // Instant exchange with no animation, used only for the shuffle.
                Engine.UISystem.Control.ScaleValue temp = a_control1.Position;
                a_control1.Position = a_control2.Position;
                a_control2.Position = temp;
            }
        }

        protected bool TestForComplite()
        {
            bool flag = true;
            foreach (Control control in Controls[Name].Controls)
            {
                // Only controls named "PiecFinish" count; the check fails if any of them is still
                // disabled.
                if (control.Name.StartsWith("PiecFinish") && !control.Enable)
                    flag = false;
            }
            if (flag)
            {
                PuzzleComplete();
            }
            return flag;
        }

        protected bool TestGearToEnable(Control a_control1, Control a_control2)
        {
            if (a_control1 == null) return false;
            if (a_control2 == null) return false;
            if (a_control1 == a_control2) return false;
            ScaleValue sv1 = a_control1.Position;
            ScaleValue sv2 = a_control2.Position;
            Vec2 pos1 = sv1.Value;
            Vec2 pos2 = sv2.Value;
            // Uses a wider 49-unit radius than the 40-unit swap range, so pieces just out of swap
            // reach can still mesh.
            if ((pos2 - pos1).Length() < 49)
            {
                return true;
            }
            return false;
        }

        protected void EnableGears()
        {
            ResetGears();

            // The flood always starts from PieStart, which ResetGears never touches because its
            // name lacks the "Piec" prefix.
            EnableGears(Controls[Name + @"\PieStart"]);
        }

        protected void EnableGears(Control a_control)
        {
            foreach (Control control in Controls[Name].Controls)
            {
                // Only disabled pieces that have a gear child are taken, so each piece is visited
                // at most once per flood.
                if (control.Name.StartsWith("Pie") && TestGearToEnable(a_control, control) && !control.Enable && control.Controls.Count > 0)
                {
                    control.Enable = true;
                    // A neighbour gets "CW" only when the current gear is not "CW". Others keep
                    // the "" set by ResetGears, so the direction alternates along the chain.
                    if (a_control.Text != "CW")
                        control.Text = "CW";
                    EnableGears(control);
                }
            }
        }

        protected void ResetGears()
        {
            foreach (Control control in Controls[Name].Controls)
            {
                if (control.Name.StartsWith("Piec"))
                {
                    control.Enable = false;
                    control.Text = "";
                }
            }
        }

        protected void RotateGears(float delta)
        {
            // 50 degrees per unit of delta, shared by every enabled gear.
            angle += delta * 50;

            foreach (Control control in Controls[Name].Controls)
            {
                if (control.Name.StartsWith("Pie") && control.Controls.Count > 0)
                {
                    Rect rect = control.Controls[0].GetScreenRectangle();
                    // Rotation is about the centre of the gear child's screen rectangle.
                    Vec2 pos = 0.5f * (rect.Minimum + rect.Maximum);
                    if (control.Enable && (control != controlledItem || controlledItem == null))
                    {
                        if (control.Text == "CW")
                            (control.Controls[0] as ControlEx).Rotate(angle, pos);
                        else
                            (control.Controls[0] as ControlEx).Rotate(-angle - 22.5f, pos);
                    }
                    else
                    {
                        (control.Controls[0] as ControlEx).Rotate(0.0f, pos);
                    }
                }
            }
        }

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);

            RotateGears(delta);

            if (controlledItem != null)
            {
                // Advancing by 2 per unit of delta finishes a glide in 0.5 units; the clamp lets
                // the equality test below hit exactly 1.
                coef += delta * 2.0f;
                if (coef > 1.0f) coef = 1.0f;
                Vec2 pos = Vec2.Lerp(srcPos, destPos, coef);
                ScaleValue sv = controlledItem.Position;
                sv.Value = pos;
                controlledItem.Position = sv;
                if (coef == 1.0f)
                {
                    // Clearing the piece first lets the next click through. Gears are re-flooded
                    // before the completion test, which reads the new Enable flags.
                    controlledItem = null;
                    EnableGears();
                    TestForComplite();
                }
            }

        }

    }
}
