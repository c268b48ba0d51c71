/*
 * Runs a picture-completion puzzle. Children whose names contain "_ico" are icons: a left click
 * picks one up, and OnMouseMove keeps it centred on the mouse. The other children, apart from a
 * few fixed ones, are transparent slots. Left-clicking the slot whose name plus "_ico" equals the
 * held icon's name makes the slot visible, hides the icon and counts a match; a right click
 * returns the icon. Eight matches complete the puzzle and fade out this window and the "KartinaBG"
 * window. Help or the H key shows stars over an unfilled slot, and Escape acts like Close.
 */
using System;
using Engine;
using Engine.Renderer;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.UISystem;
using GameCommon;
using GameEntities;

namespace Game
{
    public class KartinaWindow : PuzzleTemplate
    {
        /// <summary>
        /// Number of slots filled; the puzzle completes when it reaches exactly 8.
        /// </summary>
        int items = 0;

        /// <summary>
        /// The icon being carried, or null when nothing is held.
        /// </summary>
        Control cursor = null;
        Control.ScaleValue origPos = new Control.ScaleValue();
        public KartinaWindow()
        {
            resourceName = @"Gui\MyGUI\KartinaPuzzle.gui";
            MouseCover = true;
        }

        protected override void OnAttach()
        {
            base.OnAttach();
            {
                // Puts the window straight into the shown state at its original position with full
                // colour.
                m_extraPos = m_origPos;
                MoveWindow(0);
                m_status = WindowStatus.WindowShown;
                ColorMultiplier = new ColorValue(1, 1, 1);
                // Every child of "KartinaPuzzle" except "Kartina", "SkipButton", "BG", "Close" and
                // "Help" is treated as either an icon or a slot, so any new control with another
                // name becomes a slot.
                foreach (Control c in Controls["KartinaPuzzle"].Controls)
                {
                    if (c.Name.Contains("_ico"))
                    {
                        c.ColorMultiplier = new ColorValue(1, 1, 1);
                        c.MouseDown += delegate(Control sender, EMouseButtons button)
                        {
 
                            Vec2 pos = EngineApp.Instance.MousePosition;
                            if (GetScreenRectangle().IsContainsPoint(pos) && button == EMouseButtons.Left)
                            {
                                // A new icon is picked up only when none is held.
                                if (sender != cursor && cursor == null)
                                {
                                    cursor = sender;
                                    origPos = sender.Position;
                                    sender.TopMost = true;
                                }
                            }
                            // A right click works even outside the window rectangle: the held icon
                            // goes back to where it was picked up and loses TopMost.
                            if (button == EMouseButtons.Right)
                            {
                                if (cursor != null)
                                {
                                    cursor.Position = origPos;
                                    cursor.TopMost = false;
                                }
                                cursor = null;
                            }
                        };
                    }
                    else
                        if (c.Name != "Kartina" && c.Name != "SkipButton" && c.Name != "BG" && c.Name != "Close" && c.Name != "Help")
                        {
                           // Slots start fully transparent. A filled slot is set to opaque white,
                           // which is how DoHelp tells filled slots from empty ones.
                           c.ColorMultiplier = new ColorValue(1, 1, 1, 0);
                           c.MouseDown += delegate(Control sender, EMouseButtons button)
                           {
                               Vec2 pos = EngineApp.Instance.MousePosition;
                               if (GetScreenRectangle().IsContainsPoint(pos))
                               if (button == EMouseButtons.Left && cursor != null)
                               {
                                   string name = sender.Name + "_ico";
                                   // A slot accepts only the icon with its own name plus "_ico"; a
                                   // wrong icon is simply not taken and stays held.
                                   if (name == cursor.Name)
                                   {

                                       sender.ColorMultiplier = new ColorValue(1, 1, 1);
                                       // The icon is hidden, not removed, and cursor is cleared so
                                       // the next icon can be picked up.
                                       cursor.Visible = false;
                                       cursor = null;
                                       items++;
                                       TestForComplite();
                                   }
                               }
                           };
                        }

                }
            }

            {
                Button b = (Button)window.Controls[@"Help"];
                if (b != null)
                {
                    b.Click += new Button.ClickDelegate(ClickHelp);
                }
            }

        }

        protected override void OnMouseMove()
        {
            Vec2 pos = EngineApp.Instance.MousePosition;
            if (cursor != null)
            {
                Vec2 size = cursor.GetScreenSize();
                size *= 0.5f;
                // Centres the held icon on the mouse by subtracting half its screen size, in screen
                // units from its parent's corner.
                cursor.Position = new Control.ScaleValue(Control.ScaleType.Screen, pos - size - cursor.Parent.GetScreenPosition());
            }
            base.OnMouseMove();
        }

        protected override void Skip()
        {
            base.Skip();
            // Skip also fades out and disables the "KartinaBG" sibling, if it is a PuzzleTemplate,
            // then this window.
            PuzzleTemplate w = (Parent.Controls["KartinaBG"] as PuzzleTemplate);
            if (w != null)
            {
                w.Status = WindowStatus.WindowFadeOff;
                w.enabled = false;
            }
            m_status = WindowStatus.WindowFadeOff;
            enabled = false;
        }

        protected override void ClickClose(object sender)
        {
            // Closing fades out and disables both windows the same way, without calling the base
            // ClickClose.
            PuzzleTemplate w = (Parent.Controls["KartinaBG"] as PuzzleTemplate);
            if (w != null)
            {
                w.Status = WindowStatus.WindowFadeOff;
                w.enabled = false;
            }
            m_status = WindowStatus.WindowFadeOff;
            enabled = false;
        }

        protected bool TestForComplite()
        {
            // Each match calls this method, so the eighth match completes the puzzle and fades out
            // both windows.
            if (items == 8)
            {
                PuzzleComplete();
                enabled = false;
                PuzzleTemplate w = (Parent.Controls["KartinaBG"] as PuzzleTemplate);
                if (w != null)
                {
                    w.Status = WindowStatus.WindowFadeOff;
                    w.enabled = false;
                }
            }
            return false;
        }

        protected virtual void ClickHelp(object sender)
        {
            DoHelp();
        }

        protected void DoHelp()
        {
            foreach (Control c in Controls["KartinaPuzzle"].Controls)
            {
                // Picks the first child, in collection order, that is not an icon, BG or Kartina
                // and is not yet opaque white; an empty slot, still transparent, passes this test.
                if (!c.Name.Contains("_ico") && c.Name != "BG" && c.Name != "Kartina" && (c.ColorMultiplier != new ColorValue(1, 1, 1)))
                {
                    ColorValue col = new ColorValue(1, 1, 1);
                    Control.ScaleValue pos = c.Position;
                    Vec2 posv = pos.Value;
                    Vec2 size = c.Size.Value;
                    size *= 0.5f;
                    // Shifts the position by half the size minus 0.5 on each axis. Example: slot
                    // at (0.3, 0.4), size (0.2, 0.1) gives (0.3-0.4, 0.4-0.45) = (-0.1, -0.05).
                    posv.X -= (0.5f - size.X);
                    posv.Y -= (0.5f - size.Y);
                    pos.Value = posv;
                    float delay = 0;
                    // Adds five stars at the same position; each localTime starts 0.25 lower than
                    // the one before, from 0 down to -1.
                    for (int i = 0; i < 5; i++)
                    {
                        EffectStar b = new EffectStar(pos, World.Instance.Random.Next(6), col);
                        b.localTime = delay;
                        delay -= 0.25f;
                        b.TopMost = true;
                        window.Controls.Add(b);
                    }
                    // Only one slot gets a hint per call.
                    return;
                }
            }
        }

        protected override bool OnKeyDown(KeyEvent e)
        {
            // Escape is handled before the base handler, so the base never sees it.
            if (e.Key == EKeys.Escape)
            {
                ClickClose(null);
                return true;
            }
            else
            {
                if (base.OnKeyDown(e))
                {
                    return true;
                }
                // H opens help only when the base handler did not take the key.
                if (e.Key == EKeys.H)
                {
                    DoHelp();
                    return true;
                }
            }
            return false;
        }

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);
        }
    }
}
