/*
 * Runs a toggle puzzle: each Button-prefixed child lists, in its Text, the space-separated names
 * of sibling controls it flips between shown and hidden. A control's Enable flag mirrors its
 * visibility and serves as the shown marker, so once every Image-prefixed control is enabled the
 * puzzle is completed and further clicks are ignored.
 */
using System;
using Engine;
using Engine.Renderer;
using Engine.SoundSystem;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.UISystem;
using Engine.FileSystem;
using Engine.MathEx;
using UI = Engine.UISystem;

using GameCommon;
namespace Game
{
	public class ConverterWindow : PuzzleTemplate
	{
		#region Data
		// запрет нажатия кнопок во время анимации
		bool active = true;
		#endregion

		public ConverterWindow()
		{
			resourceName = @"Gui\MyGUI\ConverterPandaPuzzle.gui";
		}

		/// <summary>
		/// For minigames in sequence
		/// </summary>
		public ConverterWindow(string a_resource)
		{
			resourceName = resourcePath + a_resource;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			UI.Button btn;
			foreach (UI.Control ctrl in Controls[Name].Controls)
			{
				if (ctrl.Name.StartsWith("Button"))
				{
					btn = ctrl as UI.Button;
					if (btn != null)
					{
						btn.Click += Button_Click;
					}
				}
				// Syncs each image's Enable to its starting visibility, since completion is judged
				// by Enable rather than Visible.
				if (ctrl.Name.StartsWith("Image"))
					ctrl.Enable = ctrl.Visible;
			}
		}

		protected virtual void Button_Click(object sender)
		{
			UI.Control btn = sender as UI.Control;
			if (btn == null)
				return;

			if (!active)
				return;

			// Text "Image1 Image3" toggles both controls; names not found among the window's
			// children are skipped.
			string[] ctrlsName = btn.Text.Split(' ');
			Control shctrl;
			foreach (string name in ctrlsName)
			{
				shctrl = Controls[Name].Controls[name];
				if (shctrl != null)
				{
					if (shctrl.Visible)
					{
						HideControl(shctrl);
						shctrl.Enable = false;
					}
					else
					{
						ShowControl(shctrl);
						shctrl.Enable = true;
					}
				}

			}

			TestForComplite();
		}

		protected bool TestForComplite()
		{
			bool complite = true;

			foreach (UI.Control ctrl in Controls[Name].Controls)
			{
				if (ctrl.Name.StartsWith("Image") && !ctrl.Enable)
				{
					complite = false;
				}
			}

			if (complite)
			{
				// Clearing active stops Button_Click from toggling anything after the win.
				active = false;
				PuzzleComplete(1f);
			}

			return false;
		}

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);
		}

	}
}
