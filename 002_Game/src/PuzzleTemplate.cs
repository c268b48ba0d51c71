/*
 * A base window for puzzles. On attach it loads a GUI layout named by resourceName and adds it as
 * a child. OnTick then drives a status machine: the window fades in while sliding from an offset
 * position to its layout position, becomes enabled, and raises OnOpened. Closing, completing or
 * skipping switches it to fade-out; at zero alpha it detaches and reports its name to the game
 * map, with "Complete" appended if the puzzle was solved. A static registry of attached windows
 * lets NotifyAll broadcast events such as a resize. Separately, ShowControl and HideControl fade
 * single controls by tagging their UserData and queueing them in animControls, which the same tick
 * advances.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.Renderer;
using Engine.UISystem;
using Engine.MathEx;
using Engine.EntitySystem;
using GameEntities;
using GameCommon;
using Engine.SoundSystem;

using Button = Engine.UISystem.Button;

namespace Game
{
	public class PuzzleTemplate : Control
	{

		/// <summary>
		/// The root control created from the layout. It is null until OnAttach and stays null if
		/// loading fails.
		/// </summary>
		protected Control window = null;
		/// <summary>
		/// Prefix that the string constructor puts before the given name.
		/// </summary>
		protected string resourcePath = @"Gui\MyGUI\";
		protected string resourceName = @"Gui\MyGUI\PuzzleTemplate.gui";

		public WindowStatus Status
		{
			get { return m_status; }
			set { m_status = value; }
		}
		/// <summary>
		/// Starts hidden. OnAttach moves it to fade-on, and OnTick advances it from there.
		/// </summary>
		public WindowStatus m_status = WindowStatus.WindowHidden;
		/// <summary>
		/// Alpha change per unit of delta. At 2.0, a full fade from 0 to 1 takes deltas summing to
		/// 0.5.
		/// </summary>
		protected float animateControlSpeed = 2.0f;
		/// <summary>
		/// Controls fading on their own. Each one's UserData holds a WindowStatus telling which way
		/// it fades.
		/// </summary>
		protected List<Control> animControls = new List<Control>();

		/// <summary>
		/// Set true only when the fade-in reaches full alpha. A close click or a resize close sets
		/// it false again.
		/// </summary>
		public bool enabled = false;
		protected bool complited = false;
		/// <summary>
		/// Close dialog when the resolution changes
		/// </summary>
		protected bool closeOnResize = false;

		/// <summary>
		/// Shared by all puzzle windows; every access goes through a lock on the list itself.
		/// </summary>
		protected static List<PuzzleTemplate> _attachedInstancies = new List<PuzzleTemplate>();

		/// <summary>
		/// m_origPos is the layout position; m_extraPos is the same point shifted by 0.05 in Y,
		/// where the fade starts.
		/// </summary>
		protected Vec2 m_origPos, m_extraPos;


		public PuzzleTemplate()
		{
		}

		public PuzzleTemplate(string a_resource)
		{
			// For example, "Foo.gui" becomes "Gui\MyGUI\Foo.gui". Name holds the bare argument
			// until OnAttach replaces it.
			resourceName = resourcePath + a_resource;
			Name = a_resource;
		}


		protected override void OnAttach()
		{
			base.OnAttach();

			window = ControlDeclarationManager.Instance.CreateControl(resourceName);
			if (window != null)
			{
				Controls.Add(window);
				// Name becomes the layout root's name, and lookups such as Controls[Name] rely on
				// that.
				Name = window.Name;
			}
			else
			{
				GameMap.Instance.AddScreenMessage("error load window!");
				// On failure it returns before the fade, registration and button wiring are set
				// up.
				return;
			}

			MouseCover = true;

			// Start fading in the window
			m_status = WindowStatus.WindowFadeOn;
			// Alpha starts at zero so the first fade-in tick begins from fully transparent.
			ColorValue color = ColorMultiplier;
			color.Alpha = 0.0f;
			ColorMultiplier = color;

			// Save the original position for moving window.
			m_origPos = Position.Value;
			m_extraPos = m_origPos;
			m_extraPos.Y += 0.05f;
			// Factor 0 puts the window at m_extraPos. The fade-in then lerps it back to m_origPos
			// as alpha rises.
			MoveWindow(0.0f);

			// Subscribe to the button events for closing the window.
			Button button = (Button)window.Controls["Close"];
			if (button != null)
			{
				button.Click += new Button.ClickDelegate(ClickClose);
			}

			lock (_attachedInstancies)
			{
				_attachedInstancies.Add(this);
			}

			// The backslash path reaches a nested control inside the layout root.
			Button resetButton = (Controls[Name].Controls["ResetButton\\ResetButton"] as Button);
			if (resetButton != null)
				resetButton.Click += delegate(Button sender) { Reset(); };

			ExtraButton skipButton = (Controls[Name].Controls["SkipButton"] as ExtraButton);
			ExtraButton skipButtonBG = (Controls[Name].Controls["SkipButtonBG"] as ExtraButton);
			bool bNoSkipButton = false;

			// Any window whose name contains "Dialog" never offers a skip button.
			if (Name.Contains("Dialog"))
			{
				bNoSkipButton = true;
			}

			if (skipButton != null)
			{
				// In easy mode the skip button is shown but starts disabled. When clicked, it
				// skips the puzzle and disables itself.
				if (GameEngineApp.Instance.EasyMode && !bNoSkipButton)
				{
					skipButton.Enable = false;
					skipButton.Visible = true;
					skipButton.Click += delegate(Button sender)
					{
						Skip();
						skipButton.Enable = false;
					};
					if (skipButtonBG != null)
						skipButtonBG.Visible = true;
				}
				else
				{
					// Outside easy mode, and for dialogs, the skip button and its background stay
					// hidden.
					skipButton.Enable = true;
					skipButton.Visible = false;
					if (skipButtonBG != null)
						skipButtonBG.Visible = false;
				}
			}

			// Play a sound.
			GameEngineApp.Instance.ControlManager.PlaySound(@"HO/Sounds/main_note.ogg");
		}

		public void SaveSkipButton()
		{
			ExtraButton skipButton = (Controls[Name + @"\SkipButton"] as ExtraButton);
			if (skipButton != null)
			{
				// Reports the skip button's current time as a screen message command;
				// SetSkipButtonTime is the setter that writes such a time back.
				GameMap.Instance.AddScreenMessage("wnd:Delay 0.1 SkipButtonTime " + skipButton.CurrentTime.ToString());
			}
		}

		public void SetSkipButtonTime(float a_time)
		{
			ExtraButton skipButton = (Controls[Name].Controls["SkipButton"] as ExtraButton);
			if (skipButton != null)
			{
				skipButton.CurrentTime = a_time;
			}
		}

		protected virtual void Reset()
		{
			// Play a sound.
			GameEngineApp.Instance.ControlManager.PlaySound(@"HO/Sounds/main_logic_bad.ogg");
		}

		protected virtual void Skip()
		{
			// add 1 to skip
			GameMap.Instance.HelpUsed += 1;
			PuzzleComplete();
		}

		protected override void OnDetach()
		{
			// Runs before the base detach, while the skip button can still be found under Name.
			SaveSkipButton();
			base.OnDetach();

			lock (_attachedInstancies)
			{
				// Finds this window by reference and removes only that one entry.
				int index = _attachedInstancies.FindIndex(delegate(PuzzleTemplate item) { return item == this; });
				if (index >= 0 && index < _attachedInstancies.Count)
				{
					_attachedInstancies.RemoveAt(index);
				}
			}
		}

		protected virtual void ClickClose(object sender)
		{
			Control control = sender as Control;
			if (control != null)
			{
				// The close only counts if the cursor is still over the sender. It starts the
				// fade-out and turns input off at once.
				if (control.GetScreenRectangle().IsContainsPoint(EngineApp.Instance.MousePosition))
				{
					m_status = WindowStatus.WindowFadeOff;
					enabled = false;
				}
			}
		}


		protected virtual void OnNotify(NotifyEvent a_event)
		{
			switch (a_event)
			{
				case NotifyEvent.OnResize:
					{
						// A resize close skips the fade: the window detaches, runs Closed and
						// reports its plain Name, never the "Complete" variant.
						if ( closeOnResize )
						{
							SetShouldDetach();
							OnNotify( NotifyEvent.OnClosed );
							GameMap.Instance.OnDialogClosed( Name );
							enabled = false;
						}
					}
					break;

				case NotifyEvent.OnOpened:
					Shown();
					break;

				case NotifyEvent.OnClosed:
					Closed();
					break;
			}
		}

		protected virtual void Shown()
		{
		}

		protected virtual void Closed()
		{
			// Asks the functor manager to drop what it holds for this window.
			HOFunctorMgr.Instance.RemoveFunctor(this);
		}

		protected bool PixelCollisionDetect(Control a_control)
		{
            // Looks up a mask by the background texture's name. With no mask, the test returns
            // false.
            TextureMaskManager.Mask mask =
                TextureMaskManager.GetMask(a_control.BackTexture.Name);

			if (mask != null)
				if (mask.GetValue(a_control.MousePosition))
					return true;

			return false;
		}

		protected bool MouseLeftClickTest(Engine.UISystem.Control sender, EMouseButtons button)
		{
			Vec2 mousePosition = EngineApp.Instance.MousePosition;

			// All three checks must pass: the cursor is inside the screen rectangle, the button is
			// the left one, and the mask pixel under the mouse is set.
			if (sender.GetScreenRectangle().IsContainsPoint(mousePosition) && (button == EMouseButtons.Left) && PixelCollisionDetect(sender))
				return true;

			return false;
		}


		protected void HideControl(Control a_control)
		{
			if (a_control == null)
				return;

			// A control that is already fading out is left as it is, so its fade is not restarted.
			if (a_control.UserData != null)
				if ((WindowStatus)a_control.UserData == WindowStatus.WindowFadeOff)
					return;

			// Start fading of the control
			animControls.Remove(a_control);
			a_control.UserData = WindowStatus.WindowFadeOff;
			animControls.Add(a_control);

			// Recurses so that every descendant fades out together with its parent.
			foreach (Control control in a_control.Controls)
				HideControl(control);
		}

		protected void HideControl(string a_name)
		{
			Control control = Controls[a_name];
			if (control != null)
				HideControl(control);
		}

		protected void HideBG()
		{
			// Looks under Parent for the HUD background, so Parent must be set.
			Control bg = Parent.Controls[@"HUD\BG"];
			if (bg != null)
			{
				bg.BackColor = new ColorValue(0.0f, 0.0f, 0.0f, 0.75f);
				bg.Visible = false;
			}
		}

		protected void ShowControl(Control a_control)
		{
			if (a_control == null)
				return;

			if (a_control.UserData != null)
				if ((WindowStatus)a_control.UserData == WindowStatus.WindowFadeOn)
					return;

			// Start fading of the control
			animControls.Remove(a_control);
			ColorValue color = a_control.ColorMultiplier;
			// Before fading in, the control is reset to alpha 0 and made visible so the fade can
			// be seen.
			color.Alpha = 0.00f;
			a_control.ColorMultiplier = color;
			a_control.Visible = true;

			a_control.UserData = WindowStatus.WindowFadeOn;
			animControls.Add(a_control);

			foreach (Control control in a_control.Controls)
				ShowControl(control);
		}

		protected void ShowControl(string a_name)
		{
			Control control = Controls[a_name];
			if (control != null)
				ShowControl(control);
		}

		protected void ShowBG()
		{
			Control bg = Parent.Controls[@"HUD\BG"];
			if (bg != null)
			{
				bg.BackColor = new ColorValue(0.0f, 0.0f, 0.0f, 0.75f);
				bg.Visible = true;
			}
		}

		protected void MoveWindow(float factor)
		{
            // Factor 0 gives m_extraPos and factor 1 gives m_origPos. At 0.5 the window sits 0.025
            // in Y from its layout position.
            Vec2 pos = Vec2.Lerp(m_extraPos, m_origPos, factor);
			ScaleValue sv = Position;
			sv.Value = pos;
			Position = sv;
		}

		protected void PuzzleComplete()
		{
			complited = true;
			// Completing only starts the fade-out. The "Complete" report is sent from OnTick once
			// alpha reaches zero.
			m_status = WindowStatus.WindowFadeOff;
			GameEngineApp.Instance.ControlManager.PlaySound(@"HO/Sounds/main_logic_right.ogg");
		}
		protected void PuzzleComplete(float a_time)
		{
			// Defers the completion by a_time through the functor manager instead of completing at
			// once.
			HOFunctorMgr.Instance.AddFunctor(a_time, new Func(delegate(object arg) { PuzzleComplete(); return 0.0f; }), null);
		}

		protected void SetAlpha(Control a_control, float a_alpha)
		{
			ColorValue color = a_control.ColorMultiplier;
			color.Alpha = a_alpha;
			a_control.ColorMultiplier = color;
		}
		private static bool EraseUnnecessary(Control a_control)
		{
			// Unboxes UserData. Controls tagged Manual have finished their fade and are removed
			// from the queue.
			if (((WindowStatus)a_control.UserData) == WindowStatus.Manual)
				return true;
			else
				return false;
		}
		protected override void OnTick(float delta)
		{
			base.OnTick(delta);

			switch (m_status)
			{
				case WindowStatus.WindowFadeOn:
					ColorValue color = ColorMultiplier;
					// For example, with delta 0.1 at speed 2, alpha rises by 0.2 per tick and
					// reaches 1 after five ticks.
					color.Alpha += animateControlSpeed * delta;
					if (color.Alpha >= 1.0f)
					{
						color.Alpha = 1.0f;
						m_status = WindowStatus.WindowShown;
						enabled = true;
					}
					ColorMultiplier = color;
					// Every descendant of the layout gets the same alpha, and the slide position
					// follows alpha too.
					SetAlpha(color.Alpha);
					MoveWindow(color.Alpha);
					// Status has already become WindowShown, so this branch raises OnOpened only
					// on the tick that reaches full alpha.
					if (color.Alpha >= 1.0f)
						OnNotify(NotifyEvent.OnOpened);
					break;
				case WindowStatus.WindowFadeOff:
					ColorValue colorOut = ColorMultiplier;
					colorOut.Alpha -= animateControlSpeed * delta;
					// At zero alpha the window detaches, runs Closed and reports to the game map,
					// with the name chosen by whether it was completed.
					if (colorOut.Alpha <= 0.0f)
					{
						SetShouldDetach();
						OnNotify(NotifyEvent.OnClosed);
						if (complited)
							GameMap.Instance.OnDialogClosed(Name + "Complete");
						else
							GameMap.Instance.OnDialogClosed(Name);
					}
					ColorMultiplier = colorOut;
					SetAlpha(colorOut.Alpha);
					MoveWindow(colorOut.Alpha);
					break;
			}

			if (animControls.Count > 0)
			{
				// Only marks that some control finished. The list cannot change during the
				// foreach, so RemoveAll later drops every Manual entry at once.
				Control eraseControl = null;
				foreach (Control control in animControls)
				{
					// The unboxing needs UserData to be set, and ShowControl and HideControl
					// always set it before queueing.
					if ((WindowStatus)control.UserData == WindowStatus.WindowFadeOff)
					{
						ColorValue colorC = control.ColorMultiplier;
						colorC.Alpha -= animateControlSpeed * delta;
						if (colorC.Alpha <= 0.0f)
						{
							colorC.Alpha = 0.0f;
							control.UserData = WindowStatus.Manual;
							control.Visible = false;
							eraseControl = control;
						}
						control.ColorMultiplier = colorC;
					}
					else if ((WindowStatus)control.UserData == WindowStatus.WindowFadeOn)
					{
						ColorValue colorC = control.ColorMultiplier;
						colorC.Alpha += animateControlSpeed * delta;
						if (colorC.Alpha >= 1.0f)
						{
							colorC.Alpha = 1.0f;
							control.UserData = WindowStatus.Manual;
							control.Visible = true;
							eraseControl = control;
						}
						control.ColorMultiplier = colorC;
					}
					else if ((WindowStatus)control.UserData == WindowStatus.Manual)
						eraseControl = control;
				}
				if (eraseControl != null)
					animControls.RemoveAll(EraseUnnecessary);

			}

			// While attached, the window keeps the entity world simulating and ticks it once per
			// frame.
			if (EntitySystemWorld.Instance != null)
			{
				EntitySystemWorld.Instance.Simulation = true;
				EntitySystemWorld.Instance.Tick();
			}
		}

		protected override bool OnKeyDown(KeyEvent e)
		{
			// Base handling has priority; only keys it leaves unhandled reach the code below.
			if (base.OnKeyDown(e))
				return true;

			// Escape closes at once with no fade and reports the plain Name.
			if (e.Key == EKeys.Escape)
			{
				SetShouldDetach();
				OnNotify(NotifyEvent.OnClosed);
				GameMap.Instance.OnDialogClosed(Name);
				return true;
			}
			// With cheats on, C completes the puzzle and D adds 120 random star effects under
			// "Background".
			if (GameEngineApp.Instance.Cheats)
			{
				// Cheat key
				if (e.Key == EKeys.C)
				{
					PuzzleComplete();
					return true;
				}
				if (e.Key == EKeys.D)
				{
					for (int i = 0; i < 120; i++)
					{
						ColorValue color = new ColorValue(World.Instance.Random.NextFloat(), World.Instance.Random.NextFloat(), World.Instance.Random.NextFloat());
						// X is a centered random value; Y is a centered random value minus 1.
						Vec2 pos = new Vec2(World.Instance.Random.NextFloatCenter(), World.Instance.Random.NextFloatCenter() - 1.0f);
						EffectStar star = new EffectStar(pos, World.Instance.Random.Next(6), color);
						star.m_effectType = 1;
						this.window.Controls["Background"].Controls.Add(star);
					}
					return true;
				}
			}
			return false;
		}

		protected override bool OnMouseDown(Engine.EMouseButtons button)
		{
			if (button == EMouseButtons.Left)
			{
				// A left click first dismisses a shown avatar dialog on a HiddenObjectGameWindow
				// parent. The click is still passed on to base.
				TestForAvatarDialog();
			}
			return base.OnMouseDown(button);
		}

		protected bool TestForAvatarDialog()
		{
			HiddenObjectGameWindow window = Parent as HiddenObjectGameWindow;
			if (window != null)
			{
				if (window.avatarDialogWin == WindowStatus.WindowShown)
				{
					window.HideDialog("Default");
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Notify all attached instancies
		/// </summary>
		public static void NotifyAll(NotifyEvent a_event)
		{
			lock (_attachedInstancies)
			{
				// Each registered window receives the event in the order it was attached.
				foreach (PuzzleTemplate puzzle in _attachedInstancies)
				{
					puzzle.OnNotify(a_event);
				}
			}
		}

		public void UnCaptureAll(Control a_control)
		{
			// Depth first: each child's subtree is released before the child itself. a_control's
			// own Capture is left unchanged.
			foreach (Control control in a_control.Controls)
			{
				UnCaptureAll(control);
				control.Capture = false;
			}
		}

		protected void SetAlpha(float alphaRange)
		{
			// Walks all descendants of window, but not window itself, using a list as a stack
			// instead of recursion.
			List<Control> ControlsUnWin = new List<Control>();
			ControlsUnWin.AddRange(window.Controls);
			while (ControlsUnWin.Count > 0)
			{
				Control control = ControlsUnWin[ControlsUnWin.Count - 1];
				ControlsUnWin.RemoveAt(ControlsUnWin.Count - 1);
				ColorValue color = control.ColorMultiplier;
				color.Alpha = alphaRange;
				control.ColorMultiplier = color;
				if (control.Controls != null && control.Controls.Count > 0)
				{
					ControlsUnWin.AddRange(control.Controls);
				}
			}
		}
	}
}
