/*
 * Lets the player pick a save slot. On attach, every Button whose name starts with "Slot" gets a
 * click handler, and its preview and caption are filled from the profile save named after it plus
 * ".world". Clicking a slot whose preview is still the default "Preview.jpg" saves at once and
 * closes. Any other slot first opens a HOConfirmSaveWindow as a child. OnControlDetach then closes
 * this window only when that confirmation ends with Result true. "Quit" closes without saving.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.UISystem;
using Engine.Renderer;
using Engine.MathEx;

namespace Game
{
    public class HOSaveWindow : Control
    {
        Control window;
        
        protected override void OnAttach()
        {
            base.OnAttach();

            window = ControlDeclarationManager.Instance.CreateControl("Gui\\MyGUI\\HOSaveLevel.gui");
            Controls.Add(window);

            BackColor = new ColorValue(0f, 0f, 0f, 0.75f);
            MouseCover = true;

            foreach (Control slot in window.Controls)
            {
                // Controls that have the "Slot" prefix but are not Buttons are skipped entirely.
                if (slot.Name.StartsWith("Slot"))
                {
                    Button sl = slot as Button;
                    if (sl != null)
                    {
                        sl.Click += new Button.ClickDelegate(delegate(Button sender)
                        {
                            // A slot still showing a texture named with "Preview.jpg" counts as
                            // free. Slots whose preview was replaced by a level picture below go
                            // through confirmation instead.
                            if (sender.Controls["Preview"].BackTexture.Name.Contains("Preview.jpg"))
                            {
                                HOUserProfileManager.Instance.CurentUserProfile.SaveGame(sender.Name+".world");
                                SetShouldDetach();
                            }
                            else
                            {
                                // The dialog is added to this window's own Controls, so its detach
                                // reaches OnControlDetach here.
                                Controls.Add(new HOConfirmSaveWindow(sender.Name + ".world"));
                            }
                        });



                        SaveInfo info = GetSaveInfoByName(slot.Name+".world");
                        if (info != null)
                        {
                            // The preview image is chosen by the saved level's name, e.g.
                            // LevelName "L3" loads "GUI\MyGUI\LevelPreview\L3.jpg".
                            string fname = "GUI\\MyGUI\\LevelPreview\\" + info.LevelName + ".jpg";
                            sl.Controls["Preview"].BackTexture = TextureManager.Instance.Load(fname, Texture.Type.Type2D, 0);

                            string leveldesc = LanguageManager.Instance.Translate("LevelsDesc", info.LevelName);
                            int perc = 0;
                            // The guard avoids division by zero. Integer math truncates: 7 of 9
                            // gives 700 / 9 = 77.
                            if(info.ProgressTotal != 0)
                                perc = info.ProgressCurrent * 100 / info.ProgressTotal;
                            sl.Text = perc.ToString() + "%, " + info.LevelInfo + "\n\r" + leveldesc.ToString() + "";
                        }
                    }

                }
            }

            ((Button)window.Controls["Quit"]).Click += new Button.ClickDelegate(delegate(Button sender) { SetShouldDetach(); });

        }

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

        /// <summary>
        /// Every child detach passes through here. Only a confirmation with Result true closes the
        /// picker; false leaves it open for another choice.
        /// </summary>
        protected override void OnControlDetach(Control control)
        {
            base.OnControlDetach(control);

            if (control is HOConfirmSaveWindow)
            {
                HOConfirmSaveWindow sw = control as HOConfirmSaveWindow;
                if (sw.Result)
                    SetShouldDetach();
            }
        }
    }
}
