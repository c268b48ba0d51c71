using System;
using Engine;
using Engine.FileSystem;
using Engine.Renderer;
using Engine.UISystem;
using Engine.MathEx;
using Engine.SoundSystem;
using System.Xml.Schema;
using GameEntities;
using GameCommon;

namespace Game
{
	/// <summary>
	/// Defines a window for the about function.
	/// </summary>
	public class AboutWindow : Control
	{

		protected override void OnAttach()
		{
			base.OnAttach();

			// The layout becomes a child control, so the named lookups below search inside it.
			Control control = ControlDeclarationManager.Instance.CreateControl("Gui\\AboutWindow.gui");
			Controls.Add(control);

			control.Controls["Version"].Text = EngineVersionInformation.Version;
			control.Controls["Copyright"].Text = EngineVersionInformation.Copyright;
			control.Controls["WWW"].Text = EngineVersionInformation.WWW;
			((Button)control.Controls["Quit"]).Click += delegate(Button sender)
			{
				SetShouldDetach();
			};

			BackColor = new ColorValue(0.0f, 0.0f, 0.0f, 0.5f);
			MouseCover = true;
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			// Children get the key first, so Escape closes the window only if nothing else handled
			// it.
			if( base.OnKeyDown( e ) )
				return true;

			if( e.Key == EKeys.Escape )
			{
				SetShouldDetach();
				return true;
			}

			return false;
		}

	}
}
