/*
 * Shows a modal confirm-save dialog over a translucent black backdrop. OK saves the current user
 * profile's game under the given file name and sets Result. Cancel or Escape just close it.
 */
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MapSystem;
using Engine;

namespace Game
{
    public class HOConfirmSaveWindow : Control
    {
        private Control window;
        private string fileName;
        /// <summary>
        /// Becomes true only when OK was clicked; it stays false after Cancel or Escape.
        /// </summary>
        public bool Result = false;

        public HOConfirmSaveWindow(string a_fileName)
        {
            fileName = a_fileName;
        }

        protected override void OnAttach()
        {
            base.OnAttach();

            // The layout is loaded on attach, so the named OK and Cancel buttons exist only from
            // this point.
            window = ControlDeclarationManager.Instance.CreateControl(@"Gui\MyGUI\HOConfirmSave.gui");

            Controls.Add(window);

            BackColor = new Engine.MathEx.ColorValue(0, 0, 0, 0.75f);

            MouseCover = true;

            (window.Controls["OK"] as Button).Click += new Button.ClickDelegate(OK_Click);
            (window.Controls["Cancel"] as Button).Click += new Button.ClickDelegate(Cancel_Click);
        }

        private void OK_Click(Button sender)
        {
            Result = true;
            // The save runs before the control asks to detach, so it happens while the dialog is
            // still attached.
            HOUserProfileManager.Instance.CurentUserProfile.SaveGame(fileName);
            SetShouldDetach();
        }

        private void Cancel_Click(Button sender)
        {
            SetShouldDetach();
        }

        protected override bool OnKeyDown(KeyEvent e)
        {
            if (base.OnKeyDown(e))
            {
                return true;
            }

            if (e.Key == EKeys.Escape)
            {
                SetShouldDetach();
                return true;
            }

            return false;
        }
    }
}
