/*
 * Defines several UI controls for a game: three puzzle windows built on PuzzleTemplate, a fading
 * inventory icon, a difficulty picker and an exit confirmation overlay. Each puzzle loads its
 * layout from a .gui resource and wires handlers to named child controls in OnAttach. After each
 * move it checks for completion, then calls PuzzleComplete or reports to GameMap through
 * OnDialogClosed. NasosWindow is a sliding-tile pipe puzzle whose connectivity is recomputed by a
 * flood fill after every animated move. ElWindow traces a path through buttons whose Text lists
 * their neighbours, and ChemodanWindow requires locks to be clicked in a shuffled order.
 */
using System;
using Engine;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.UISystem;
using Engine.SoundSystem;
using GameEntities;

namespace Game
{
	public enum NotifyEvent
	{
		OnResize,
		OnOpened,
		OnClosed,
	}

	/// <summary>
	/// Drives InvertoryItem.OnTick; Manual and WindowShown have no branch there, so an item in
	/// either state is left unchanged each tick.
	/// </summary>
	public enum WindowStatus
	{
		Manual,
		WindowHidden,
		WindowFadeOn,
		WindowShown,
		WindowFadeOff,
	}

	/// <summary>
	/// Sliding puzzle: the empty slot is the control "PieceHelper", and any "Piece" control within
	/// 41 pixels of it can move into it.
	/// </summary>
	public class NasosWindow : PuzzleTemplate
	{
		Control helperItem;
		/// <summary>
		/// Tile currently sliding; while it is non-null, Swap and SwapSafe do nothing and OnTick
		/// moves it from srcPos to destPos as coef runs from 0 to 1.
		/// </summary>
		Control controlledItem;
		Vec2 srcPos, destPos;
		float coef;

		/// <summary>
		/// Connection bit flags read from each piece's Text as a decimal integer; for example Text
		/// "12" means the piece opens Right (4) and Down (8).
		/// </summary>
		int Up = 1;
		int Left = 2;
		int Right = 4;
		int Down = 8;

		public NasosWindow()
		{
			resourceName = "Gui\\MyGUI\\NasosPuzzle.gui";
		}

		public NasosWindow(string a_resource)
		{
			// Name is also the key of the loaded layout in Controls, which every lookup below
			// relies on.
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
					control.MouseDown += delegate(Control sender, EMouseButtons button)
					{
						Vec2 pos = EngineApp.Instance.MousePosition;
						if (GetScreenRectangle().IsContainsPoint(pos))
						{
							if (button == EMouseButtons.Left)
							{
								SwapSafe(helperItem, sender);
							}
						}
					};
				}
			}

			//mix all
			for (int i = 0; i < 250; i++ )
			{
				// Shuffles by 250 passes of legal moves, each instantly swapping the empty slot
				// with every tile adjacent to it at that moment, so the result is reachable from
				// the starting layout by ordinary moves.
				foreach (Control control in Controls[Name].Controls)
				{
					if (control.Name.StartsWith("Piece") && control != helperItem)
					{
						Swap(helperItem, control);
					}
				}
			}

			// Colours the initially connected network before the player moves anything.
			EnableGears();
		}

		/// <summary>
		/// Starts an animated move: a_control1 (the empty slot) jumps at once to a_control2's
		/// position, while OnTick slides a_control2 from its old position to the slot's old
		/// position. The 41-pixel threshold, shared by all three distance checks, limits moves to
		/// tiles next to the slot.
		/// </summary>
		protected void SwapSafe(Control a_control1, Control a_control2)
		{
			if (controlledItem != null)
				return;

			Control.ScaleValue position1 = a_control1.Position;
			Control.ScaleValue position2 = a_control2.Position;
			Vec2 pos1 = position1.Value;
			Vec2 pos2 = position2.Value;
			float length = (pos2 - pos1).Length();
			if (length < 41.0f)
			{
				srcPos = a_control2.Position.Value;
				destPos = a_control1.Position.Value;
				coef = 0;
				controlledItem = a_control2;
				a_control1.Position = a_control2.Position;
			}
		}

		/// <summary>
		/// Instant version of SwapSafe used for shuffling; it exchanges the two Position values
		/// directly.
		/// </summary>
		protected void Swap(Control a_control1, Control a_control2)
		{
			if (controlledItem != null)
				return;

			Control.ScaleValue position1 = a_control1.Position;
			Control.ScaleValue position2 = a_control2.Position;
			Vec2 pos1 = position1.Value;
			Vec2 pos2 = position2.Value;
			float length = (pos2 - pos1).Length();
			if (length < 41.0f)
			{
				Control.ScaleValue scaleValue = a_control1.Position;
				a_control1.Position = a_control2.Position;
				a_control2.Position = scaleValue;
			}
		}

		/// <summary>
		/// Solved when every "PiecFinish" control was reached by the last flood fill, which records
		/// reached controls through Enable.
		/// </summary>
		protected bool TestForComplite()
		{
			bool complete = true;
			foreach (Control control in Controls[Name].Controls)
			{
				if (control.Name.StartsWith("PiecFinish"))
				{
					if (!control.Enable)
						complete = false;
				}
			}
			if (complete)
			{
				PuzzleComplete();
			}
			return complete;
		}

		/// <summary>
		/// True when two distinct controls lie within 41 pixels and their open sides face each
		/// other. Screen Y grows downward, so pos1.Y &gt; pos2.Y means a_control2 is above.
		/// Example: a_control1 with Text "5" (Up|Right) and a_control2 with Text "8" (Down) lying
		/// above it connect through the Up branch.
		/// </summary>
		protected bool TestGearToEnable(Control a_control1, Control a_control2)
		{
			if (a_control1 == null) return false;
			if (a_control2 == null) return false;
			if (a_control1 == a_control2) return false;
			
			Control.ScaleValue position1 = a_control1.Position;
			Control.ScaleValue position2 = a_control2.Position;
			Vec2 pos1 = position1.Value;
			Vec2 pos2 = position2.Value;
			float length = (pos2 - pos1).Length();
			if (length < 41.0f)
			{
				// Controls with empty Text never connect, which also keeps the empty string away
				// from int.Parse.
				if (a_control1.Text.Length == 0) return false;
				if (a_control2.Text.Length == 0) return false;

				int val1 = int.Parse(a_control1.Text);
				int val2 = int.Parse(a_control2.Text);

				if ((val1 & Up) == Up)
				{//up
					if (pos1.Y > pos2.Y)
					{
						if ((val2 & Down) == Down)
							return true;
					}
				}

				if ((val1 & Left) == Left)
				{//left
					if (pos1.X > pos2.X)
					{
						if ((val2 & Right) == Right)
							return true;
					}
				}
				if ((val1 & Right) == Right)
				{//right
					if (pos1.X < pos2.X)
					{
						if ((val2 & Left) == Left)
							return true;
					}
				}

				if ((val1 & Down) == Down)
				{//down
					if (pos1.Y < pos2.Y)
					{
						if ((val2 & Up) == Up)
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Recomputes connectivity from scratch: it clears the "Piec" controls, then floods outward
		/// from "PieStart".
		/// </summary>
		protected void EnableGears()
		{
			ResetGears();
			EnableGears(Controls[Name + "\\PieStart"]);
		}

		/// <summary>
		/// Depth-first flood fill: each "Pie" control that connects to a_control and is not yet
		/// enabled is enabled, tinted red and used as the next origin. The Enable check stops
		/// revisits, so the recursion ends.
		/// </summary>
		protected void EnableGears(Control a_control)
		{
			foreach (Control control in Controls[Name].Controls)
			{
				if (control.Name.StartsWith("Pie"))
				{
					if (TestGearToEnable(a_control, control))
					{
						if (!control.Enable)
						{
							control.Enable = true;
							control.ColorMultiplier = new ColorValue(1, 0, 0, 1);
							EnableGears(control);
						}
					}
				}
			}
		}

		protected void ResetGears()
		{
			foreach (Control control in Controls[Name].Controls)
			{
				// "Piec" matches the Piece and PiecFinish controls but not "PieStart", so the
				// start control keeps its state.
				if (control.Name.StartsWith("Piec"))
				{
					control.Enable = false;
					control.ColorMultiplier = new ColorValue(1, 1, 1, 1);
				}
			}
		}

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);
			if (controlledItem != null)
			{
				// coef rises by 2 per second, so a slide lasts half a second; clamping to exactly
				// 1 lets the equality test below succeed.
				coef += delta * 2;
				if (coef > 1f)
					coef = 1.0f;
				
				Vec2 value = Vec2.Lerp(srcPos, destPos, coef);

				Control.ScaleValue scaleValue = controlledItem.Position;
				scaleValue.Value = value;
				controlledItem.Position = scaleValue;

				if (coef == 1)
				{
					// Input reopens here, and connectivity and completion are evaluated only once
					// the tile has landed.
					controlledItem = null;
					EnableGears();
					TestForComplite();
				}
			}
		}

		
	}

	/// <summary>
	/// Icon control that loads its image from TextureFolder + Text, sizes itself to the texture in
	/// pixels and fades in or out according to m_status.
	/// </summary>
	public class InvertoryItem : Control
	{
		public ScaleValue m_pos;
		public WindowStatus m_status = WindowStatus.WindowFadeOn;
		protected string command;

		public string Command
		{
			get { return command; }
			set { command = value; }
		}

		/// <summary>
		/// Starts negative, so the item stays hidden for the first half second of ticks before any
		/// fade begins.
		/// </summary>
		float localTime = -0.5f;

		/// <summary>
		/// The folder of the item's image.
		/// </summary>
		protected virtual string TextureFolder
		{
			get { return "Gui\\MyGUI\\Icons\\"; }
		}

		public InvertoryItem(Vec2 a_pos, string a_texture)
		{
			m_pos.Type = ScaleType.Pixels;
			m_pos.Value = a_pos;
			this.Text = a_texture;
			Name = a_texture;
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			BackTexture = TextureManager.Instance.Load(TextureFolder + Text, Texture.Type.Type2D, 0);
			
			ScaleValue scaleValue = Size;
			scaleValue.Type = ScaleType.Pixels;
			scaleValue.Value = new Vec2(BackTexture.SourceSize.X, BackTexture.SourceSize.Y);
			Size = scaleValue;
			Position = m_pos;

			ColorValue backColor = ColorMultiplier;
			// Starts fully transparent; OnTick raises alpha from here.
			backColor.Alpha = 0;
			ColorMultiplier = backColor;
		}

		protected override void OnTick(float delta)
		{
			localTime += delta;
			if (localTime < 0.0f)
			{
				Visible = false;
				return;
			}

			if (m_status == WindowStatus.WindowFadeOn)
			{
				Visible = true;
				ColorValue color = ColorMultiplier;
				// Fades in at 1 alpha per second; reaching 1 switches to WindowShown, which stops
				// further updates.
				color.Alpha += delta * 1;
				if (color.Alpha > 1)
				{
					color.Alpha = 1;
					m_status = WindowStatus.WindowShown;
				}
				ColorMultiplier = color;

				float alpha = color.Alpha;
				// Texture coordinates span from 1 - 1/alpha to 1/alpha and narrow to 0..1 as alpha
				// reaches 1; at alpha 0.5, for example, they run from -1 to 2.
				Rect value = BackTextureCoord;
				value.Bottom = 1.0f / alpha;
				value.Top = 1.0f - 1.0f / alpha;
				value.Left = 1.0f - 1.0f / alpha;
				value.Right = 1.0f / alpha;
				BackTextureCoord = value;
			}
			else if (m_status == WindowStatus.WindowFadeOff)
			{
				Visible = true;
				ColorValue color = ColorMultiplier;
				// Fades out twice as fast as it fades in; once alpha drops below 0 the item
				// requests detachment and returns without writing the colour.
				color.Alpha -= 2.0f * delta;
				if (color.Alpha < 0)
				{
					color.Alpha = 0;
					SetShouldDetach();
					return;
				}
				ColorMultiplier = color;

				float alpha = color.Alpha;
				Rect value = BackTextureCoord;
				value.Bottom = 1.0f / alpha;
				value.Top = 1.0f - 1.0f / alpha;
				value.Left = 1.0f - 1.0f / alpha;
				value.Right = 1.0f / alpha;
				BackTextureCoord = value;
			}
			else if (m_status == WindowStatus.WindowHidden)
			{
				// Hidden items detach at once, without a fade.
				Visible = false;
				SetShouldDetach();
			}
		}
	}

	/// <summary>
	/// Path puzzle: each "button" control's Text lists, separated by spaces, the name suffixes of
	/// the buttons reachable from it, and the player must visit every button.
	/// </summary>
	public class ElWindow : PuzzleTemplate
	{
		/// <summary>
		/// Last visited button; it starts as the first button already marked Active in the layout.
		/// </summary>
		Button currentItem = null;

		public ElWindow(string a_resource)
		{
			resourceName = resourcePath + a_resource;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			foreach (Control control in Controls[Name].Controls)
			{
				if (control.Name.StartsWith("button"))
				{
					Button button = control as Button;
					if (button != null)
					{
						button.Click += new Button.ClickDelegate(this.ClickButton);
					}
				}
			}

			((Button)Controls[Name].Controls["ResetButton\\ResetButton"]).Click += new Engine.UISystem.Button.ClickDelegate(
				delegate(Button sender)
				{
					// The reset and restart buttons both close the puzzle and report Name +
					// "Reset" to GameMap.
					this.SetShouldDetach();
					GameMap.Instance.OnDialogClosed(Name + "Reset");
				});

			Button restartbtn = Controls[Name].Controls["Restart"] as Button;
			if (restartbtn != null)
			{
				restartbtn.Click += delegate(Engine.UISystem.Button sender)
				{
					SetShouldDetach();
					GameMap.Instance.OnDialogClosed(Name + "Reset");
				};
			}

			currentItem = FindFirstActiveButton();
		}

		/// <summary>
		/// Handles one move: it hides every unvisited button, marks the clicked one visited, then
		/// reveals only the unvisited neighbours of the new current button. source and target are
		/// button names with "button" removed; moving from "button3" to "button5" shows
		/// "bridge_3_5", or "bridge_5_3" if the first is absent.
		/// </summary>
		private void ClickButton(object sender)
		{
			DisableAndHideButtons();
			string source = "";
			if (this.currentItem != null)
			{
				source = this.currentItem.Name;
				source = source.Replace("button", "");
			}
			Engine.UISystem.Button b = sender as Engine.UISystem.Button;
			if (b != null)
			{
				// Active marks a button as visited; Enable false keeps it visible but unclickable.
				b.Active = true;
				b.Visible = true;
				b.Enable = false;
				this.currentItem = b;
			}
			string target = "";
			if (this.currentItem != null)
			{
				target = this.currentItem.Name;
				target = target.Replace("button", "");
			}

			if (!TestForComplite())
			{
				ActivateAndShowButtons();
			}

			Control control = base.Controls[this.Name].Controls["bridge_" + source + "_" + target];
			if (control == null)
			{
				control = base.Controls[this.Name].Controls["bridge_" + target + "_" + source];
			}
			if (control != null)
			{
				control.Visible = true;
			}
		}

		private void DisableAndHideButtons()
		{
			foreach (Engine.UISystem.Control control in base.Controls[this.Name].Controls)
			{
				Engine.UISystem.Button b = control as Engine.UISystem.Button;
				if (b != null && !b.Active && b.Name.StartsWith("button"))
				{
					b.Enable = false;
					b.Visible = false;
				}
			}
		}

		/// <summary>
		/// If no unvisited neighbour remains the path is stuck, so ResetButton is shown and Restart
		/// hidden.
		/// </summary>
		private void ActivateAndShowButtons()
		{
			bool buttonsFinished = true;
			string[] split = this.currentItem.Text.Split(new char[]{' '});
			string[] array = split;
			for (int i = 0; i < array.Length; i++)
			{
				string s = array[i];
				Control c = base.Controls[this.Name].Controls["button" + s];
				Engine.UISystem.Button b = c as Engine.UISystem.Button;
				if (b != null && !b.Active)
				{
					b.Visible = true;
					b.Enable = true;
					buttonsFinished = false;
				}
			}
			if (buttonsFinished)
			{
				ShowControl(base.Controls[this.Name].Controls["ResetButton"]);
				HideControl(base.Controls[this.Name].Controls["Restart"]);
			}
		}

		private Engine.UISystem.Button FindFirstActiveButton()
		{
			foreach (Engine.UISystem.Control control in base.Controls[this.Name].Controls)
			{
				Engine.UISystem.Button b = control as Engine.UISystem.Button;
				if (b != null && b.Active && b.Name.StartsWith("button"))
				{
					return b;
				}
			}
			return null;
		}

		/// <summary>
		/// Solved when every Button whose name starts with "button" is Active.
		/// </summary>
		protected bool TestForComplite()
		{
			bool complited = true;
			foreach (Control control in Controls[Name].Controls)
			{
				Button button = control as Button;
				if (button != null && !button.Active)
				{
					if (button.Name.StartsWith("button"))
					{
						complited = false;
					}
				}
			}
			if (complited)
			{
				PuzzleComplete();
			}
			return complited;
		}

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);
		}
	}

	/// <summary>
	/// Lock puzzle: the seven "zamok" controls must be clicked in the order held by arr, which
	/// OnAttach shuffles once.
	/// </summary>
	public class ChemodanWindow : PuzzleTemplate
	{
		/// <summary>
		/// Index into arr of the next expected lock; reaching 7 completes the puzzle.
		/// </summary>
		int currentZamok = 0;
		string[] arr = new string[]{"zamok1","zamok2","zamok3","zamok4","zamok5","zamok6","zamok7"};

		public ChemodanWindow()
		{
			resourceName = "Gui\\MyGUI\\ChemodanPuzzle.gui";
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			foreach (Control control in Controls["ChemodanPuzzle"].Controls)
			{
				if (control.Name.StartsWith("zamok"))
				{
					control.MouseDown += delegate(Control sender, EMouseButtons button)
					{
						TestForAvatarDialog();
					
						Vec2 pos = EngineApp.Instance.MousePosition;
						if (GetScreenRectangle().IsContainsPoint(pos))
						{
							// Clicking the expected lock advances the sequence with any mouse
							// button, but only a left click shows the lock open.
							if (sender.Name == arr[currentZamok])
							{
								if (button == EMouseButtons.Left)
								{
									sender.Controls["open"].Visible = true;
									sender.Controls["close"].Visible = false;
								}

								currentZamok++;
								TestForComplite();
							}
							else
							{
								((ControlManager)GameEngineApp.Instance.ControlManager).PlaySound("HO/Sounds/main_logic_bad.ogg");
								// A wrong lock plays a failure sound and resets progress.
								Reset();
							}
						}
					};
				}
			}

			//mess up with sequence
			for (int i = 0; i < 10; i++)
			{
				// Ten random swaps of arr entries; when both indices are equal, the swap changes
				// nothing.
				int index = World.Instance.Random.Next() % 7;
				int index2 = World.Instance.Random.Next() % 7;

				string temp = arr[index];
				arr[index] = arr[index2];
				arr[index2] = temp;
			}
		}

		protected override void Reset()
		{
			base.Reset();
			// In easy mode a wrong click keeps progress and leaves opened locks as they are.
			if (GameEngineApp.Instance.EasyMode)
				return;

			currentZamok = 0;
			foreach (Control control in Controls["ChemodanPuzzle"].Controls)
			{
				if (control.Name.StartsWith("zamok"))
				{
					control.Controls["open"].Visible = false;
					control.Controls["close"].Visible = true;
				}
			}
		}

		protected bool TestForComplite()
		{
			// Completion closes the window and reports Name + "Complete" to GameMap instead of
			// calling PuzzleComplete.
			if (currentZamok >= 7)
			{
				SetShouldDetach();
				GameMap.Instance.OnDialogClosed(Name + "Complete");
				return true;
			}
			return false;
		}

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);
		}
	}

	/// <summary>
	/// Difficulty picker overlay: clicking a "Flag" control sets EasyMode and requests loading the
	/// first level's map.
	/// </summary>
	public class HOSelectModeWindow : Control
	{
		public HOSelectModeWindow()
		{
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			TopMost = true;
			MouseCover = true;

			Control window = ControlDeclarationManager.Instance.CreateControl("Gui\\MyGUI\\HOSelectMode.gui");
			Controls.Add(window);

			BackColor = new ColorValue(0,0,0,0.75f);

			foreach (Control control in window.Controls)
			{
				if (control.Name.StartsWith("Flag"))
				{
					control.MouseDown += new MouseButtonDelegate(
						delegate(Control sender, EMouseButtons button)
						{
							// Only "FlagEasy" turns easy mode on; any other flag selects normal
							// mode.
							if (sender.Name == "FlagEasy")
							{
								GameEngineApp.Instance.EasyMode = true;
							}
							else
							{
								GameEngineApp.Instance.EasyMode = false;
							}
							GameEngineApp.Instance.SetNeedMapLoad("Maps\\Level1\\Map.map");
						}
					);
					// Flags stay invisible until hovered: alpha is 1 on enter, and 0 on leave and
					// at start.
					control.MouseEnter += new DefaultEventDelegate(
						delegate(Control sender)
						{
							sender.ColorMultiplier = new ColorValue(1f, 1f, 1f, 1f);
						});
					control.MouseLeave += new DefaultEventDelegate(
						delegate(Control sender)
						{
							sender.ColorMultiplier = new ColorValue(1f, 1f, 1f, 0f);
						});

					control.ColorMultiplier = new ColorValue(1f, 1f, 1f, 0f);
				}
			}
		}

		void Click( Control sender, EMouseButtons button)
		{
			SetShouldDetach();
		}

		/// <summary>
		/// Escape and Space both close the picker without choosing a mode; keys the base handles
		/// first are left to it.
		/// </summary>
		protected override bool OnKeyDown(KeyEvent e)
		{
			if (base.OnKeyDown(e)) return true;
			if (e.Key == EKeys.Escape)
			{
				Click(null, EMouseButtons.Left);
				return true;
			}
			if (e.Key == EKeys.Space)
			{
				Click(null, EMouseButtons.Left);
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Exit confirmation overlay: OK fades the screen out and exits, while Cancel or Escape only
	/// detaches the overlay.
	/// </summary>
	public class HOConfirmExitWindow : Control
	{
		Control window = null;
		
		protected override void OnAttach()
		{
			base.OnAttach();
			window = ControlDeclarationManager.Instance.CreateControl("Gui\\MyGUI\\HOConfirmExit.gui");
			Controls.Add(window);
			BackColor = new ColorValue(0,0,0,0.75f);
			MouseCover = true;

			((Engine.UISystem.Button)window.Controls["OK"]).Click += new Engine.UISystem.Button.ClickDelegate(OK_Click);
			((Engine.UISystem.Button)window.Controls["Cancel"]).Click += new Engine.UISystem.Button.ClickDelegate(Cancel_Click);
		}

		void OK_Click(Engine.UISystem.Button sender)
		{
			GameEngineApp.Instance.SetFadeOutScreenAndExit();
		}

		void Cancel_Click(Engine.UISystem.Button sender)
		{
			SetShouldDetach();
		}

		protected override bool OnKeyDown(KeyEvent e)
		{
			if (base.OnKeyDown(e)) return true;
			if (e.Key == EKeys.Escape)
			{
				SetShouldDetach();
				return true;
			}
			return false;
		}
	}
}
