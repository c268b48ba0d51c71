/*
 * Provides modal overlay controls for the game UI: an options dialog for audio, cursor, gamma,
 * fullscreen, resolution and gameplay flags; a load dialog that maps slot buttons to saved games;
 * a notice dialog that shows a profile name; and a drag-and-drop puzzle where pieces are dropped
 * onto matching targets. The three dialogs each load a .gui layout in OnAttach, wire handlers to
 * named child controls, and remove themselves with SetShouldDetach. In the options dialog, volume,
 * cursor and gamma changes apply immediately and are reverted on Quit, while video mode and
 * gameplay flags are applied only on OK. The puzzle tracks a single dragged piece across
 * mouse-down, render and mouse-up.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.EntitySystem;
using Engine.PhysicsSystem;
using Engine.MathEx;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// Defines a hidden object window.
	/// </summary>
	public class HOOptionsWindow : Control
	{
        /// <summary>
        /// Root of the loaded layout; every named child is looked up through it, and a missing name
        /// or a control of the wrong type would throw on the cast.
        /// </summary>
        Control window;
        ComboBox comboBoxResolution = null;

        /// <summary>
        /// These initializers run when the object is constructed, not when it is attached, so the
        /// Quit handler restores the values that were current at construction.
        /// </summary>
        float oldMusicVolume = GameEngineApp.MusicVolume;
        float oldSoundVolume = GameEngineApp.SoundVolume;
        bool oldSystemCursor = GameEngineApp.ShowRealSystemCursor;
        float oldGamma = GameEngineApp._Gamma;

        protected override void OnAttach()
        {
            base.OnAttach();

            window = ControlDeclarationManager.Instance.CreateControl("Gui\\MyGUI\\HOOptions.gui");
            Controls.Add(window);
            BackColor = new ColorValue(0, 0, 0, 0.75f);
            MouseCover = true;

            ((Button)window.Controls["Quit"]).Click += delegate(Engine.UISystem.Button sender)
            {
                // Quit cancels by reverting the values the sliders and checkbox wrote live;
                // fullscreen, resolution, easy mode and post effects need no revert because only
                // OK_Click applies them.
                SetShouldDetach();
                GameEngineApp.MusicVolume = oldMusicVolume;
                GameEngineApp.SoundVolume = oldSoundVolume;
                GameEngineApp.ShowRealSystemCursor = oldSystemCursor;
                GameEngineApp._Gamma = oldGamma;
            };

            ((Button)window.Controls["Ok"]).Click += new Button.ClickDelegate(OK_Click);

            // Each slider writes straight through on every change; the variable v is reused later
            // for the music and gamma sliders.
            ScrollBar v = (ScrollBar)window.Controls["SoundVolume"];
            v.Value = GameEngineApp.SoundVolume;
            v.ValueChange += new ScrollBar.ValueChangeDelegate(delegate(ScrollBar sender)
            {
                GameEngineApp.SoundVolume = sender.Value;
            });

            v = (ScrollBar)window.Controls["MusicVolume"];
            v.Value = GameEngineApp.MusicVolume;
            v.ValueChange += new ScrollBar.ValueChangeDelegate(delegate(ScrollBar sender)
            {
                GameEngineApp.MusicVolume = sender.Value;
            });

            // Resolution and fullscreen are disabled in web player or multi-monitor mode; the
            // combo is kept in a field so ChangeVideoMode can read its selection on OK.
            ComboBox c = (ComboBox)window.Controls["ScreenResolution"];
            c.Enable = !EngineApp.Instance.WebPlayerMode && !EngineApp.Instance.MultiMonitorMode;
            comboBoxResolution = c;
            FillVideoModes(c);

            CheckBox ch = (CheckBox)window.Controls["FullScreen"];
            ch.Enable = !EngineApp.Instance.WebPlayerMode && !EngineApp.Instance.MultiMonitorMode;
            ch.Checked = EngineApp.Instance.FullScreen;

            ch = (CheckBox)window.Controls["EasyMode"];
            ch.Checked = GameEngineApp.Instance.EasyMode;

            ch = (CheckBox)window.Controls["PostEffects"];
            ch.Checked = GameEngineApp.Instance.UsePostEffects;

            // The system cursor checkbox is forced visible and enabled and applies its state
            // immediately.
            ch = (CheckBox)window.Controls["SystemCursor"];
            ch.Checked = GameEngineApp.ShowRealSystemCursor;
            ch.Visible = true;
            ch.Enable = true;
            ch.CheckedChange += new CheckBox.CheckedChangeDelegate(delegate(Engine.UISystem.CheckBox sender)
            {
                GameEngineApp.ShowRealSystemCursor = sender.Checked;
            });

            //Gamma
            if (RenderSystem.Instance.GPUIsGeForce())
                return;

            if (RenderSystem.Instance.GPUIsRadeon())
                return;

            // Reached only on GPUs that are neither GeForce nor Radeon; there the post-effects
            // checkbox and its caption are hidden and the gamma slider is shown instead.
            ch = (CheckBox)window.Controls["PostEffects"];
            ch.Visible = false;
            window.Controls["PostEffects"].Visible = false;
            window.Controls["CaptionPostEffects"].Visible = false;

            window.Controls["GammaControl"].Visible = true;
            window.Controls["CaptionGamma"].Visible = true;
            v = (ScrollBar)window.Controls["GammaControl"];
            v.Value = GameEngineApp._Gamma;
            v.ValueChange += new ScrollBar.ValueChangeDelegate(delegate(ScrollBar sender)
            {
                // Rounds gamma to one decimal by formatting and parsing back, e.g. 1.234 becomes
                // "1.2" and then 1.2; both steps use the current culture, so the round trip stays
                // consistent.
                float val = float.Parse(sender.Value.ToString("F1"));
                GameEngineApp._Gamma = val;
            });
        }

        /// <summary>
        /// AllowChangeVideoMode is off while FullScreen and VideoMode are assigned and turned back
        /// on before ProcessChangingVideoMode, which is called once and only if either setting
        /// changed.
        /// </summary>
        void OK_Click(Button sender)
        {
            bool needChangeVideoMode = false;

            CheckBox ch;

            //change FullScreen
            EngineApp.AllowChangeVideoMode = false;
            ch = (CheckBox)window.Controls["FullScreen"];
            bool newFullScreen = ch.Checked;
            if (newFullScreen != EngineApp.Instance.FullScreen)
            {
                EngineApp.Instance.FullScreen = ch.Checked;
                needChangeVideoMode = true;
            }

            //change VideoMode
            needChangeVideoMode = ChangeVideoMode() || needChangeVideoMode;

            //process
            EngineApp.AllowChangeVideoMode = true;

            if (needChangeVideoMode)
                EngineApp.Instance.ProcessChangingVideoMode();

            //EasyMode
            ch = (CheckBox)window.Controls["EasyMode"];
            GameEngineApp.Instance.EasyMode = ch.Checked;

            ch = (CheckBox)window.Controls["PostEffects"];
            GameEngineApp.Instance.UsePostEffects = ch.Checked;

            SetShouldDetach();
        }

        /// <summary>
        /// In windowed mode the window size stands in for the current mode; multi-monitor mode gets
        /// one fixed, preselected entry.
        /// </summary>
        void FillVideoModes(ComboBox comboBox)
        {
            Vec2i currentVideoMode = EngineApp.Instance.VideoMode;
            if (!EngineApp.Instance.FullScreen)
                currentVideoMode = GameEngineApp.Instance.GetWindowSize();

            if (EngineApp.Instance.MultiMonitorMode)
            {
                comboBox.Items.Add(string.Format("{0}x{1} (multi-monitor)", currentVideoMode.X, currentVideoMode.Y));
                comboBox.SelectedIndex = 0;
            }
            else
            {
                foreach(Vec2i m in DisplaySettings.VideoModes)
                {
                    if(m.X < 640) continue; //don't add sizes smaller 640X480 - later engine crash with "Target map 'GUIMain' is not defined" due to the problems with "Desktop lobby layout"
                    // For example, 1920x1080 gives about 1.78 and is kept, 2560x1080 gives about
                    // 2.37 and is skipped, and 1280x1024 gives exactly 1.25 and is kept.
                    float aspect = (float)m.X / (float)m.Y; //1.33 1.25 1.77 1.6 1.875
                    if (aspect > 1.8f) continue; //skip all too wide monitors with aspect ratios starting from 1.8
                    if (aspect < 1.25f) continue; //skip too high aspect ratio, the lobby won't fit on the y-axis

                    comboBox.Items.Add(string.Format("{0}x{1}", m.X, m.Y));

                    // Caps the list at 20 entries by dropping the first when a 21st is added; the
                    // selection index shifts down to keep the same item, and if the dropped entry
                    // was the selected one, the index becomes -1.
                    if (comboBox.Items.Count > 20)
                    {
                        comboBox.Items.RemoveAt(0);
                        if (comboBox.SelectedIndex != -1)
                            comboBox.SelectedIndex--;
                    }

                    // A mode equal to the current one selects the entry just appended.
                    if (m == currentVideoMode)
                        comboBox.SelectedIndex = comboBox.Items.Count - 1;
                }

                // When the current mode was filtered out or dropped, its size is shown as text
                // with no selection, and ChangeVideoMode then leaves the mode unchanged.
                if (comboBox.SelectedIndex == -1)
                    comboBox.TextIfNoSelection = string.Format("{0}x{1}", currentVideoMode.X, currentVideoMode.Y);
            }
        }

        /// <summary>
        /// Parses entries such as "1280x720 (multi-monitor)": the text from the first space on is
        /// cut, "x" is replaced by a space, and Vec2i.Parse reads "1280 720"; VideoMode is
        /// assigned, and true returned, only if the result differs.
        /// </summary>
        bool ChangeVideoMode()
        {
            Vec2i currentVideoMode = EngineApp.Instance.VideoMode;

            //set resolution
            if (comboBoxResolution.SelectedIndex != -1)
            {
                string s = (string)comboBoxResolution.SelectedItem;
                int space = s.IndexOf(' ');
                if (space != -1)
                    s = s.Substring(0, space);
                s = s.Replace("x", " ");
                currentVideoMode = Vec2i.Parse(s);
            }

            //change videomode
            if (currentVideoMode != EngineApp.Instance.VideoMode)
            {
                EngineApp.Instance.VideoMode = currentVideoMode;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Escape detaches directly, without the Quit handler's restore of volume, cursor and
        /// gamma.
        /// </summary>
        protected override bool OnKeyDown(KeyEvent e)
        {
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

    public class HOLoadWindow : Control
    {
        Control window;

        protected override void OnAttach()
        {
            base.OnAttach();

            window = ControlDeclarationManager.Instance.CreateControl("Gui\\MyGUI\\HOLoadLevel.gui");
            Controls.Add(window);
            BackColor = new ColorValue(0, 0, 0, 0.75f);
            MouseCover = true;

            // Buttons whose names start with "Slot" are matched to saves by name plus ".world";
            // slots without a matching save are disabled.
            foreach (Control c in window.Controls)
            {
                if (c.Name.StartsWith("Slot"))
                {
                    Button slot = c as Button;
                    if (slot != null)
                    {
                        slot.Click += delegate(Button sender)
                        {
                            // The save is looked up again at click time; the window closes even if
                            // no save is found.
                            SaveInfo clickedSave = GetSaveInfoByName(sender.Name + ".world");
                            if (clickedSave != null)
                            {
                                GameEngineApp.Instance.SetNeedWorldLoad(clickedSave.SaveFileFullPath);
                            }

                            SetShouldDetach();
                        };

                        SaveInfo save = GetSaveInfoByName(c.Name + ".world");

                        if (save != null)
                        {

                            // The preview texture path and the "LevelsDesc" translation are both
                            // keyed by the save's level name.
                            string textureIcon = "GUI\\MyGUI\\LevelPreview\\" + save.LevelName + ".jpg";
                            ((Button)slot).Controls["Preview"].BackTexture = TextureManager.Instance.Load(textureIcon);
                            string dialogMessage = LanguageManager.Instance.Translate("LevelsDesc", save.LevelName);
                            int progress = 0;
                            // Integer percentage, e.g. 7 of 12 gives 700 / 12 = 58; a zero total
                            // leaves 0% and avoids dividing by zero.
                            if (save.ProgressTotal != 0)
                                progress = (save.ProgressCurrent * 100) / save.ProgressTotal;

                            // Produces text like "58%, <level info>", then "\n\r" and the
                            // translated description.
                            slot.Text = progress.ToString() + "%" + ", " + save.LevelInfo + "\n\r" + dialogMessage;
                        }
                        else
                        {
                            slot.Enable = false;
                        }
                    }
                }
            }

            ((Button)window.Controls["Quit"]).Click += delegate(Engine.UISystem.Button sender)
            {
                SetShouldDetach();
            };
        }

        private SaveInfo GetSaveInfoByName(string a_name)
        {
            // Linear search returning the first save whose SaveFile equals the name, or null.
            List<SaveInfo> saves = HOUserProfileManager.Instance.CurentUserProfile.SavesForSlots;

            foreach (SaveInfo si in saves)
            {
                if (si.SaveFile == a_name)
                    return si;
            }

            return null;
        }
    }

    /// <summary>
    /// Notice dialog showing a given name, closed by OK, Enter, Return or Escape.
    /// </summary>
    public class ProfileExist : Control
    {
        protected string resource = "Gui\\MyGUI\\ProfileExist.gui";
        Control window;

        EditBox editBox;

        string _name = string.Empty;

        public ProfileExist(string name)
        {
            _name = name;
        }

        protected override void OnAttach()
        {
            base.OnAttach();

            TopMost = true;
            MouseCover = true;

            window = ControlDeclarationManager.Instance.CreateControl(resource);
            Controls.Add(window);

            ((Button)window.Controls["OK"]).Click += new Button.ClickDelegate(OK_Click);

            editBox = window.Controls["Name"] as EditBox;
            // An empty name leaves the edit box text as the layout declares it.
            if (editBox != null && _name != string.Empty)
            {
                editBox.Text = _name;
            }
        }

        void OK_Click(Button sender)
        {
            SetShouldDetach();
        }

        protected override bool OnKeyDown(KeyEvent e)
        {
            // While Control is held, keys are not handled at all, not even by the base class.
            if (EngineApp.Instance.IsKeyPressed(EKeys.Control))
                return false;

            if (base.OnKeyDown(e))
                return true;

            if (e.Key == EKeys.Enter || e.Key == EKeys.Return || e.Key == EKeys.Escape)
            {
                SetShouldDetach();
                return true;
            }

            return false;
        }
    }

}

namespace Game
{
    /// <summary>
    /// Puzzle where each piece named with the "Oskolok" prefix must be dropped onto the child named
    /// "z" plus the piece's name.
    /// </summary>
    public class DoorWindow : PuzzleTemplate
    {
        private Control attachedItem = null;

        public DoorWindow()
            : base()
        {
            resourceName = "Gui\\MyGUI\\DoorPuzzle.gui";
        }

        public DoorWindow(string a_resource)
            : base()
        {
            // Prefixes the given file name with the base class's resourcePath.
            resourceName = resourcePath + a_resource;
        }

        protected override void OnAttach()
        {
            base.OnAttach();

            // Children of the control named like this window are scanned; a left click picks up an
            // enabled piece only when nothing is being dragged, and the piece is then raised to
            // the front and made topmost.
            foreach (Control c in Controls[Name].Controls)
            {
                if (c.Name.StartsWith("Oskolok"))
                {
                    c.MouseDown += new MouseButtonDelegate(delegate(Control sender, EMouseButtons button)
                        {
                            if (MouseLeftClickTest(sender, button))
                            {
                                if ((attachedItem == null) && (sender.Enable == true))
                                {
                                    attachedItem = sender;
                                    Controls[Name].Controls.BringToFront(attachedItem);
                                    attachedItem.TopMost = true;
                                }
                            }
                        });
                }
            }
        }

        /// <summary>
        /// The Helper control is moved to the target and offset by half its own size to form the
        /// drop zone; the dragged piece's position value, not the live mouse, is tested against the
        /// helper's screen rectangle.
        /// </summary>
        protected void TestForPlacement()
        {

            if (attachedItem != null)
            {
                string zName = "z" + attachedItem.Name;
                Control znak = Controls[Name + @"\" + zName];
                Control helper = Controls[Name + @"\Helper"];


                Vec2 screenSize = GameEngineApp.Instance.ControlManager.GetScreenSize();
                ScaleValue AItemPos = attachedItem.Position;
                Vec2 mousePos = AItemPos.Value;

                if ((helper != null) && (znak != null))
                {
                    helper.Position = znak.Position;
                    ScaleValue position = helper.Position;
                    ScaleValue size = helper.Size;
                    position.Type = ScaleType.Pixels;
                    position.Value = position.Value - size.Value * 0.5f;
                    helper.Position = position;

                    if (helper.GetScreenRectangle().IsContainsPoint(mousePos))
                    {
                        // A hit snaps the piece to the target, dims, disables and hides it, and
                        // shows the target; disabled pieces count as placed in TestForComplite.
                        attachedItem.Position = znak.Position;
                        attachedItem.ColorMultiplier = new ColorValue(0.75f, 0.75f, 0.75f);
                        attachedItem.Enable = false;
                        znak.Visible = true;
                        attachedItem.Visible = false;
                        if (TestForComplite())
                            PuzzleComplete(1);

                    }
                }
            }
        }

        protected override void OnRenderUI(GuiRenderer renderer)
        {
            base.OnRenderUI(renderer);

            // While dragging, each render centers the piece on the mouse, e.g. mouse (0.5, 0.5)
            // and size (0.1, 0.2) give position (0.45, 0.4).
            if (attachedItem != null)
            {
                Vec2 pos = attachedItem.GetScreenPosition();
                Vec2 size = attachedItem.GetScreenSize();
                Vec2 mousePos = EngineApp.Instance.MousePosition;

                ScaleValue pPos = new ScaleValue();
                pPos.Value = mousePos - (size * 0.5f);
                pPos.Type = ScaleType.ScaleByResolution;

                attachedItem.Position = pPos;
            }

        }

        protected override bool OnMouseUp(EMouseButtons button)
        {
            switch (button)
            {
                case EMouseButtons.Left:
                    // Placement is tested before attachedItem is cleared, because TestForPlacement
                    // reads it; a right button release does nothing here, and the base handler
                    // runs for every button.
                    if (attachedItem != null)
                    {
                        TestForPlacement();
                        attachedItem.TopMost = false;
                        attachedItem = null;
                    }
                    break;
                case EMouseButtons.Right:
                    break;
            }
            return base.OnMouseUp(button);
        }

        /// <summary>
        /// Complete when no "Oskolok" piece remains enabled, which is also true when there are no
        /// pieces.
        /// </summary>
        protected virtual bool TestForComplite()
        {
            bool result = true;
            foreach (Control c in Controls[Name].Controls)
                if (c.Name.StartsWith("Oskolok") && c.Enable == true) result = false;

            return result;
        }

        /// <summary>
        /// Only forwards the tick to the base class.
        /// </summary>
        protected override void OnTick(float delta)
        {
            base.OnTick(delta);
        }

    }
}
