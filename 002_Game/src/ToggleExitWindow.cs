/*
 * Shows an exit dialog tied to a ToggleSceneManager. It fades in on attach and calls the Shown
 * hook when fully visible. On Exit it fades out, detaches, reports to GameMap and turns the
 * toggler off. Escape, or an OnClosed event in OnNotify, detaches at once without touching the
 * toggler. The protected helpers for mask hit tests, alpha, speech and the avatar dialog, and the
 * virtual hooks, are there for derived classes.
 */
using Engine.MathEx;
using GameEntities;
using GameCommon;

namespace Game
{
    public class ToggleExitWindow : Engine.UISystem.Control
    {
        protected string resourceName = @"Gui\MyGUI\ToggleExitDialog.gui";
        protected WindowStatus m_status = WindowStatus.WindowHidden;

        protected Engine.UISystem.Control window;

        public WindowStatus Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        /// <summary>
        /// May be null; only the faded close uses it.
        /// </summary>
        protected ToggleSceneManager _toggler;

        public ToggleExitWindow(ToggleSceneManager toggler)
        {
            _toggler = toggler;
        }

        protected override void OnAttach()
        {
            base.OnAttach();

            window = Engine.UISystem.ControlDeclarationManager.Instance.CreateControl(resourceName);
            Controls.Add(window);
            MouseCover = true;

            // The control takes the loaded window's name, which is the name GameMap receives in
            // OnDialogClosed.
            Name = window.Name;

            // Start transparent and fading in.
            m_status = WindowStatus.WindowFadeOn;

            Engine.MathEx.ColorValue backCol = ColorMultiplier;
            backCol.Alpha = 0f;
            ColorMultiplier = backCol;


            Engine.UISystem.Button butt = (Engine.UISystem.Button)window.Controls["Exit"];
            if (butt != null)
            {
                butt.Click += new Engine.UISystem.Button.ClickDelegate(ClickClose);
            }
        }

        protected override void OnDetach()
        {
            base.OnDetach();
        }

        protected virtual void ClickClose(object sender)
        {
            m_status = WindowStatus.WindowFadeOff;
        }

        protected virtual void OnNotify(NotifyEvent a_event)
        {
            switch (a_event)
            {
                case NotifyEvent.OnClosed: SetShouldDetach();
                    GameMap.Instance.OnDialogClosed(Name); break;
            }
        }

        protected virtual void Shown()
        {
        }

        protected bool PixelCollisionDetect(Engine.UISystem.Control a_control)
        {
            // Hit test against the mask named after the control's background texture; with no mask
            // it reports a miss.
            Engine.UISystem.TextureMaskManager.Mask mask = Engine.UISystem.TextureMaskManager.GetMask(a_control.BackTexture.Name);
            if (mask != null && mask.GetValue(a_control.MousePosition))
            {
                return true;
            }

            return false;
        }

        protected void SetAlpha(Engine.UISystem.Control a_control, float a_alpha)
        {
            Engine.MathEx.ColorValue col = a_control.ColorMultiplier;
            col.Alpha = a_alpha;
            a_control.ColorMultiplier = col;
        }

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);

            if (m_status == WindowStatus.WindowFadeOn)
            {
                Engine.MathEx.ColorValue backCol = ColorMultiplier;
                // Alpha changes by 2 per second, so each fade lasts half a second; Shown fires on
                // the tick the alpha reaches 1.
                backCol.Alpha = backCol.Alpha + 2f * delta;
                if (backCol.Alpha >= 1f)
                {
                    backCol.Alpha = 1f;
                    m_status = WindowStatus.WindowShown;
                }

                ColorMultiplier = backCol;

                if (backCol.Alpha >= 1f)
                {
                    Shown();
                }
            }
            else if (m_status == WindowStatus.WindowFadeOff)
            {
                Engine.MathEx.ColorValue backCol = ColorMultiplier;
                backCol.Alpha = backCol.Alpha - 2f * delta;
                // At zero the dialog detaches, reports its name to GameMap and turns the toggler
                // off.
                if (backCol.Alpha <= 0f)
                {
                    SetShouldDetach();
                    GameMap.Instance.OnDialogClosed(Name);
                    if (_toggler != null)
                        _toggler.Toggle(false);
                }

                ColorMultiplier = backCol;
            }

            if (Engine.EntitySystem.EntitySystemWorld.Instance != null)
            {
                Engine.EntitySystem.EntitySystemWorld.Instance.Simulation = true;
                // Keeps the entity world simulating and ticking while the dialog is attached.
                Engine.EntitySystem.EntitySystemWorld.Instance.Tick();
            }
        }

        protected override bool OnKeyDown(Engine.KeyEvent e)
        {
            if (base.OnKeyDown(e))
            {
                return true;
            }

            if (e.Key == Engine.EKeys.Escape)
            {
                SetShouldDetach();
                GameMap.Instance.OnDialogClosed(Name);
                return true;
            }

            return false;
        }

        protected override bool OnMouseDown(Engine.EMouseButtons button)
        {
            if (button == Engine.EMouseButtons.Left)
            {
                // A left click first closes the avatar dialog if one is shown, then the base
                // handler runs.
                TestForAvatarDialog();
            }
            return base.OnMouseDown(button);
        }

        protected void Say(string a_message)
        {
            // Opens the DialogBig window and feeds it the key as the Name line and its
            // PuzzleMessages translation as the Message line.
            GameMap.Instance.ShowWindow("DialogBig");
            GameMap.Instance.AddScreenMessage("Name:" + a_message);
            GameMap.Instance.AddScreenMessage("Message:" + Engine.LanguageManager.Instance.Translate("PuzzleMessages", a_message));
        }

        protected bool TestForAvatarDialog()
        {
            // Acts only when the parent is a HiddenObjectGameWindow whose avatar dialog is shown;
            // returns whether it closed that dialog.
            HiddenObjectGameWindow _base = Parent as HiddenObjectGameWindow;
            if (_base != null && _base.avatarDialogWin == WindowStatus.WindowShown)
            {
                _base.HideDialog("Default");
                return true;
            }
            return false;
        }
    }
}
