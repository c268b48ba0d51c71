using Engine.FileSystem;
using Engine;
using Engine.UISystem;
using Engine.MathEx;
using Engine.Renderer;

namespace Game
{
	/// <summary>
	/// help window with controls desctiption.
	/// </summary>
	public class HOHelpWindow : Control
	{
		/// <summary>
		/// Class constructor.
		/// </summary>
		public HOHelpWindow()
		{
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			TopMost        = true;
			MouseCover         = true;

			Control ret = null;
			GuiRenderer guiRenderer = EngineApp.Instance.ScreenGuiRenderer;
			if (guiRenderer != null)
			{
				// A wider screen (aspect ratio above 4:3, e.g. 16:9 ≈ 1.78) gets the full layout,
				// narrower ones such as 4:3 get the small one, and no renderer falls back to the
				// full layout.
				if (guiRenderer.AspectRatio > 4f / 3f)
					ret = ControlDeclarationManager.Instance.CreateControl(@"Gui\MyGUI\HOHelp.gui");
				else
					ret = ControlDeclarationManager.Instance.CreateControl(@"Gui\MyGUI\HOHelpSmall.gui");
			}
			else
				ret = ControlDeclarationManager.Instance.CreateControl(@"Gui\MyGUI\HOHelp.gui");

			Controls.Add(ret);

			Control back = ret.Controls[@"HUD\Panel\SkipButton"];
			if (back != null)
				back.Visible = true;

			// Play stays paused while the help is up; Click is the path that lifts the pause
			// again.
			HiddenObjectGameWindow window = GameEngineApp.Instance.GetGameWindow<HiddenObjectGameWindow>();
			if (window != null)
				window.Pause = true;

			MouseDown    += Click;

			Button btnEnd = (Button)ret.Controls["ExitButton"];
			btnEnd.Click += this.ExitToMainMenu_Click;
		}

		private void ExitToMainMenu_Click(Engine.UISystem.Button sender)
		{
			SetShouldDetach();
		}

		protected override void OnDetach()
		{
			// The dimmed background is a separate sibling control, so it has to be detached along
			// with this window.
			Control back = Parent.Controls[@"HOHelpBG"];
			if (back != null)
				back.SetShouldDetach();

			base.OnDetach();
		}

		/// <summary>
		/// Close the window.
		/// </summary>
		private void Click(Control sender, EMouseButtons button)
		{
			HiddenObjectGameWindow window = GameEngineApp.Instance.GetGameWindow<HiddenObjectGameWindow>();
			if (window != null)
				window.Pause = false;

			SetShouldDetach();
		}

		protected override bool OnKeyDown(KeyEvent e)
		{
			if (base.OnKeyDown(e))
				return true;

			// Escape and Space close the help the same way as a mouse click.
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
}
