/*
 * Runs a drag-and-drop matching puzzle. A left click on an enabled "Geisha" control picks it up,
 * and OnRenderUI then moves it with the mouse every frame. A left click on a "Samurai" control
 * drops the held piece, centred on the control named by that Samurai's Text. A right click puts
 * the held piece back where it was. Each drop disables both controls, then TestForComplite either
 * completes the puzzle or, once every geisha is placed and some are mismatched, shows the Error
 * panel, whose reset button closes the window.
 */
using System;
using Engine;
using Engine.UISystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.MapSystem;
using GameCommon;
using GameEntities;

namespace Game
{
    public class GirlWindow : PuzzleTemplate
    {
        /// <summary>
        /// The geisha being dragged, or null when nothing is held; the Geisha and Samurai handlers
        /// and OnRenderUI all read it.
        /// </summary>
        Control attachedItem = null;

        /// <summary>
        /// The held piece's position when it was picked up, so a right click can put it back.
        /// </summary>
        Control.ScaleValue origPos = new Control.ScaleValue();

        public GirlWindow()
        {
            resourceName = @"Gui\MyGUI\GirlPuzzle.gui";
        }

        protected override void OnAttach()
        {
            base.OnAttach();

            // The reset button sits inside the Error panel and only acts while enabled;
            // TestForComplite enables it when it shows the error. A click detaches the window and
            // sends the window name plus "Reset" to the map.
            Button b = Controls[Name].Controls["Error\\ResetButton"] as Button;
            if (b != null)
            {
                b.Click += delegate(Button sender)
                {
                    if (sender.Enable)
                    {
                        SetShouldDetach();
                        GameMap.Instance.OnDialogClosed(this.Name + @"Reset");
                    }
                };
            }


            // Clicks outside this window's screen rectangle are ignored, in this handler and in
            // the Samurai one.
            foreach (Control c in Controls[Name].Controls)
            {
                if (c.Name.StartsWith("Geisha"))
                {
                    c.MouseDown += delegate(Control sender, EMouseButtons button)
                    {
                        Vec2 pos = EngineApp.Instance.MousePosition;
                        if (GetScreenRectangle().IsContainsPoint(pos))
                        {
                            if (button == EMouseButtons.Left)
                            {

                                // A piece is picked up only when nothing is held and it is still
                                // enabled; placed geishas are disabled, so they can't be picked up
                                // again.
                                if (attachedItem == null)
                                {
                                    if (sender.Enable)
                                    {
                                        attachedItem = sender;
                                        origPos = attachedItem.Position;
                                        // Bringing the piece to the front and setting TopMost
                                        // keeps it drawn above the other controls while it is
                                        // dragged.
                                        Controls[Name].Controls.BringToFront(attachedItem);
                                        attachedItem.TopMost = true;
                                    }
                                }
                            }
                            else if (button == EMouseButtons.Right)
                            {
                                if (attachedItem != null)
                                {
                                    attachedItem.Position = origPos;
                                    attachedItem = null;
                                }
                            }
                        }
                    };
                }
            }

            foreach (Control c in Controls[Name].Controls)
            {
                if (c.Name.StartsWith("Samurai"))
                {
                    c.MouseDown += delegate(Control sender, EMouseButtons button)
                    {
                        Vec2 pos = EngineApp.Instance.MousePosition;
                        if (GetScreenRectangle().IsContainsPoint(pos))
                        {
                            if (button == EMouseButtons.Left)
                            {
                                if ( attachedItem != null)
                                {
                                    // The Samurai's Text names the target control among the
                                    // window's children; if no control has that name, the click
                                    // does nothing and the piece stays held.
                                    Control c0 = Controls[Name].Controls[sender.Text];
                                    if (c0 != null)
                                    {
                                        Control.ScaleValue pos0 = attachedItem.Position;
                                        Control.ScaleValue size0 = attachedItem.Size;
                                        Control.ScaleValue pos1 = c0.Position;
                                        Control.ScaleValue size1 = c0.Size;
                                        // Centres the geisha on the target. Example: target at
                                        // (0.4, 0.2), size (0.2, 0.3), geisha size (0.1, 0.1)
                                        // gives (0.4+0.1-0.05, 0.2+0.15-0.05) = (0.45, 0.3).
                                        Vec2 calc = pos1.Value + size1.Value * 0.5f - size0.Value * 0.5f;
                                        // Copying the target's position first gives pos0 the
                                        // target's scale type; the centred value then replaces its
                                        // value.
                                        pos0 = pos1;
                                        pos0.Value = calc;
                                        attachedItem.Position = pos0;
                                        attachedItem.Enable = false;
                                        // A correct match means both controls use the same back
                                        // texture; the "true" Text is the marker TestForComplite
                                        // counts.
                                        if (attachedItem.BackTexture == c0.BackTexture)
                                        {
                                            attachedItem.Text = @"true";
                                        }
                                        attachedItem = null;
                                        // Disabling the Samurai stops a second geisha from landing
                                        // on it.
                                        sender.Enable = false;
                                        TestForComplite();
                                    }
                                }
                            }
                        }
                    };
                }
            }

        }

        protected override void OnRenderUI(GuiRenderer renderer)
        {
            base.OnRenderUI(renderer);
            // The held geisha follows the mouse each frame, centred on the cursor (screen units).
            if (attachedItem != null)
            {
                Vec2 o1 = attachedItem.GetScreenPosition();
                Vec2 o2 = attachedItem.GetScreenSize();
                Vec2 m1 = EngineApp.Instance.MousePosition;
                Control.ScaleValue pos0 = new Control.ScaleValue();
                pos0.Value = m1 - o2 * 0.5f;
                pos0.Type = Control.ScaleType.ScaleByResolution;
                attachedItem.Position = pos0;
            }
        }

        protected bool TestForComplite()
        {

            // isOk stays true only if every geisha is marked "true"; isNext stays true only if
            // every geisha is disabled, which means it has been placed.
            bool isOk = true;
            bool isNext = true;

            foreach (Control c in Controls[Name].Controls)
            {
                if (c.Name.StartsWith("Geisha"))
                {
                    if (c.Text != @"true")
                        isOk = false;

                    if (c.Enable == true)
                        isNext = false;
                }
            }
            // The error shows only when all pieces are placed and at least one is wrong. Example:
            // three geishas placed, one with a different texture, gives isNext true and isOk
            // false.
            if (isNext && !isOk)
            {
                HideControl(Controls[Name + @"\Info"]);
                ShowControl(Controls[Name + @"\Error"]);
                Controls[Name + @"\Error"].Enable = true;
                Controls[Name + @"\Error\ResetButton"].Enable = true;
            }

            if (isOk)
            {
                PuzzleComplete(1);
            }

            return false;
        }


        protected override void OnTick( float delta )
        {
            base.OnTick( delta );
        }
    }
}
