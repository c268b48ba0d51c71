/*
 * Shows an NPC message box with an avatar picture. It fades in, stays until closed, then fades out
 * and tells GameMap that the dialog named Name has closed. The Close button or any click on the
 * window goes through the fade; Escape or C detaches at once. While attached it also keeps the
 * entity world simulating and ticking.
 */
using System;
using GameEntities;

namespace Game
{
    public class NPCDialogWindow : Engine.UISystem.Control
    {
        string resourceName = @"Gui\MyGUI\NPCDialog.gui";

        string avatar;
        string message;

        public WindowStatus m_status = WindowStatus.WindowFadeOn;

        /// <summary>
        /// a_avatar is a file name without extension; OnAttach appends .png and loads it from
        /// Gui\MyGUI\NPC.
        /// </summary>
        public NPCDialogWindow(string a_name, string a_avatar, string a_text)
        {
            Name = a_name;
            avatar = a_avatar + ".png";
            message = a_text;
        }

        public NPCDialogWindow()
        {
        }

        protected override void OnAttach()
        {
            base.OnAttach();

            Engine.UISystem.Control wind = Engine.UISystem.ControlDeclarationManager.Instance.CreateControl(resourceName);
            // The .gui file must contain Message and Avatar children; the Close button is
            // optional.
            wind.Controls["Message"].Text = message;
            wind.Controls["Avatar"].BackTexture = Engine.Renderer.TextureManager.Instance.Load(@"Gui\MyGUI\NPC\" + avatar, Engine.Renderer.Texture.Type.Type2D);
            Controls.Add(wind);

            Engine.UISystem.Button butt = wind.Controls["Close"] as Engine.UISystem.Button;
            if (butt != null)
            {
                butt.Click += new Engine.UISystem.Button.ClickDelegate(MyButton_Click);
            }

            // A click anywhere on the window starts the fade-out, the same as Close.
            MouseDown +=
            delegate(Engine.UISystem.Control sender, Engine.EMouseButtons button)
            {
                m_status = WindowStatus.WindowFadeOff;
            };

            // Start fully transparent; OnTick raises the alpha.
            Engine.MathEx.ColorValue backCol = ColorMultiplier;
            backCol.Alpha = 0f;
            ColorMultiplier = backCol;
        }

        private void MyButton_Click(object sender)
        {
            Hide();
        }

        public void Hide()
        {
            m_status = WindowStatus.WindowFadeOff;
        }

        protected override bool OnKeyDown(Engine.KeyEvent e)
        {
            if (base.OnKeyDown(e))
            {
                return true;
            }

            if (e.Key == Engine.EKeys.Escape)
            {
                // Keys close the dialog without fading.
                SetShouldDetach();
                GameMap.Instance.OnDialogClosed(Name);
                return true;
            }
            else if (e.Key == Engine.EKeys.C)
            {
                SetShouldDetach();
                GameMap.Instance.OnDialogClosed(Name);

                return true;
            }

            return false;
        }

        float localTime;

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);

            localTime += delta;
            if (localTime < 0)
            {
                Visible = false;
            }
            else if (m_status == WindowStatus.WindowFadeOn)
            {
                Visible = true;

                Engine.MathEx.ColorValue backCol = ColorMultiplier;
                // Alpha rises by 2 per second, so a full fade-in takes half a second.
                backCol.Alpha = backCol.Alpha + 2f * delta;
                if (backCol.Alpha > 1f)
                {
                    backCol.Alpha = 1f;
                    m_status = WindowStatus.WindowShown;
                }

                ColorMultiplier = backCol;

                // Vey not good, but...
                float t = backCol.Alpha;
                // The background texture coordinates widen as alpha drops: at t = 0.5 they run
                // from -1 to 2, and at t = 1 from 0 to 1. The background therefore grows to full
                // size as the window fades in and shrinks as it fades out.
                Engine.MathEx.Rect backRect = this.BackTextureCoord;
                backRect.Bottom = 1f / t;
                backRect.Top = 1f - 1f / t;
                backRect.Left = 1f - 1f / t;
                backRect.Right = 1f / t;

                BackTextureCoord = backRect;
            }
            else if (m_status == WindowStatus.WindowFadeOff)
            {
                Visible = true;

                Engine.MathEx.ColorValue backCol = ColorMultiplier;
                backCol.Alpha = backCol.Alpha - 2f * delta;
                // Once alpha drops below zero the window detaches and reports closing. The return
                // skips the texture update, whose 1 / t needs a non-zero alpha, and also skips
                // this frame's world tick.
                if (backCol.Alpha < 0f)
                {
                    backCol.Alpha = 0f;
                    SetShouldDetach();
                    GameMap.Instance.OnDialogClosed(Name);
                    return;
                }
                ColorMultiplier = backCol;

                // Vey not good, but...
                float t = backCol.Alpha;
                Engine.MathEx.Rect backRect = this.BackTextureCoord;
                backRect.Bottom = 1f / t;
                backRect.Top = 1f - 1f / t;
                backRect.Left = 1f - 1f / t;
                backRect.Right = 1f / t;

                BackTextureCoord = backRect;
            }

            if (Engine.EntitySystem.EntitySystemWorld.Instance != null)
            {
                // Simulation is forced on every tick so the scene keeps running under the dialog.
                Engine.EntitySystem.EntitySystemWorld.Instance.Simulation = true;
                Engine.EntitySystem.EntitySystemWorld.Instance.Tick();
            }
        }
    }
}
