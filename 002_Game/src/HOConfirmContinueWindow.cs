/*
 * Shows a confirmation dialog over a dimmed backdrop that blocks mouse input, asking whether to
 * resume from the autosave. OK looks up the current profile's "autosave.world" slot entry and, if
 * it exists, hands its full path to the app for loading before closing. Cancel closes the dialog
 * and opens a map window in its place. Escape only closes.
 */
using System.Collections.Generic;
using Engine;
using Engine.UISystem;
using Engine.Renderer;
using Engine.MathEx;

namespace Game
{
    public class HOConfirmContinueWindow : Control
    {
        Control window;

        protected override void OnAttach()
        {
            base.OnAttach();

            // The layout must contain Buttons named "OK" and "Cancel", because the handlers below
            // are attached through direct casts.
            window = ControlDeclarationManager.Instance.CreateControl("Gui\\MyGUI\\HOConfirmContinue.gui");
            Controls.Add(window);

            BackColor = new ColorValue(0f, 0f, 0f, 0.75f);
            MouseCover = true;

            ((Button)window.Controls["OK"]).Click += new Button.ClickDelegate(OK_Click);
            ((Button)window.Controls["Cancel"]).Click += new Button.ClickDelegate(Cancel_Click);
        }

        private void OK_Click(Button sender)
        {
            SaveInfo info = GetSaveInfoByName("autosave.world");
            if (info != null)
            {
                // Nothing is loaded here; the app only records the path. With no autosave entry,
                // OK simply closes the dialog.
                GameEngineApp.Instance.SetNeedWorldLoad(info.SaveFileFullPath);
            }
            SetShouldDetach();
        }

        private void Cancel_Click(Button sender)
        {
            SetShouldDetach(); 
            // Parent is read after SetShouldDetach, so the map window is added beside this dialog
            // and not inside it.
            Parent.Controls.Add(new HOMapWindow());
        }

        /// <summary>
        /// Linear search with an exact, case-sensitive match on the file name. It returns the first
        /// match, or null when none match.
        /// </summary>
        private SaveInfo GetSaveInfoByName(string a_name)
        {
            List<SaveInfo> infos = HOUserProfileManager.Instance.CurentUserProfile.SavesForSlots;

            foreach (SaveInfo info in infos)
            {
                if (info.SaveFile == a_name)
                    return info;
            }

            return null;
        }

        protected override bool OnKeyDown(KeyEvent e)
        {
            // Escape differs from Cancel: it closes without opening the map window.
            if (base.OnKeyDown(e))
                return true;

            if (e.Key == EKeys.Escape)
            {
                SetShouldDetach();
                return true;
            }

            return false;
        }
    }
}
