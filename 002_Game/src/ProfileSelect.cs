/*
 * Modal profile chooser: it covers the screen with a dimmed, top-most overlay, lists the user
 * profiles from HOUserProfileManager, and opens add, rename and delete dialogs as its own child
 * controls. When a child dialog detaches, OnControlDetach either refreshes the list or closes the
 * chooser. OK makes the selected profile current, while Cancel and Escape close without changing
 * it.
 */
using System.Collections.Generic;
using Engine;
using Engine.MapSystem;
using Engine.UISystem;

namespace Game
{
	public class ProfileSelect : Control
	{
		private Control window;

		public ProfileSelect()
		{
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			TopMost = true;
			MouseCover = true;

			window = ControlDeclarationManager.Instance.CreateControl("Gui\\MyGUI\\ProfileSelect.gui");
			Controls.Add(window);

			((Button)window.Controls["AddProfile"]).Click += new Button.ClickDelegate(AddProfile_Click);
			((Button)window.Controls["RenameProfile"]).Click += new Button.ClickDelegate(RenameProfile_Click);
			((Button)window.Controls["DeleteProfile"]).Click += new Button.ClickDelegate(DeleteProfile_Click);
			((Button)window.Controls["OK"]).Click += new Button.ClickDelegate(OK_Click);
			((Button)window.Controls["Cancel"]).Click += new Button.ClickDelegate(Cancel_Click);

			FillListBox();

			BackColor = new Engine.MathEx.ColorValue(0, 0, 0, 0.75f);
		}

		private void FillListBox()
		{
			List<string> profiles = HOUserProfileManager.Instance.UserProfiles;
			ListBox ctrlListBox = (ListBox)window.Controls["Profiles"];
			if(ctrlListBox != null)
			{
				ctrlListBox.Items.Clear();
				foreach(string name in profiles)
				{
					ctrlListBox.Items.Add(name);
					// The entry matching GameEngineApp.CurrentProfileName is preselected, so
					// pressing OK without a change keeps the current profile.
					if(GameEngineApp.CurrentProfileName == name)
						ctrlListBox.SelectedIndex = ctrlListBox.Items.Count - 1;
				}
			}
		}

		private void AddProfile_Click(Button sender)
		{
			Controls.Add(new ProfileAdd());
		}

		private void RenameProfile_Click(Button sender)
		{
			ListBox ctrlListBox = (ListBox)window.Controls["Profiles"];
			if(ctrlListBox != null)
			{
				// Rename does nothing unless a profile is selected; the selected name is passed to
				// the dialog as the old name.
				if(ctrlListBox.Items.Count != 0 && ctrlListBox.SelectedIndex != -1)
				{
					string oldName = (string)ctrlListBox.SelectedItem;
					ProfileRename profile = new ProfileRename(oldName);
					Controls.Add(profile);
				}
			}
		}

		private void DeleteProfile_Click(Button sender)
		{
			ListBox ctrlListBox = (ListBox)window.Controls["Profiles"];
			if(ctrlListBox != null)
			{
				if(ctrlListBox.Items.Count != 0 && ctrlListBox.SelectedIndex != -1)
				{
					string currentName = (string)ctrlListBox.SelectedItem;
					ProfileDelete profile = new ProfileDelete(currentName);
					Controls.Add(profile);
				}
			}
		}

		private void OK_Click(Button sender)
		{
			ListBox ctrlListBox = (ListBox)window.Controls["Profiles"];
			if(ctrlListBox != null)
			{
				// With no selection OK just closes, leaving the current profile unchanged.
				if(ctrlListBox.SelectedIndex != -1)
				{
					string currentName = (string)ctrlListBox.SelectedItem;
					HOUserProfileManager.Instance.SetCurrentUserProfile(currentName);
					GameEngineApp.CurrentProfileName = currentName;
				}
			}
			SetShouldDetach();
		}

		private void Cancel_Click(Button sender)
		{
			SetShouldDetach();
		}

		private void Click(Control sender, EMouseButtons button)
		{
			SetShouldDetach();
		}

		protected override void OnControlDetach(Control control)
		{
			base.OnControlDetach(control);

			if(control is ProfileAdd == true)
			{
				// при нажатии на кнопку-крестик
				SetShouldDetach();
				return;
			}

			if(control is ProfileDelete == true)
			{
				// Deleting the last profile closes the chooser; any other detach only rebuilds the
				// list so renamed or removed names show up.
				if(HOUserProfileManager.Instance.UserProfiles.Count == 0)
				{
					SetShouldDetach();
					return;
				}
			}

			FillListBox();
		}

		protected override bool OnKeyDown(KeyEvent e)
		{
			if(base.OnKeyDown(e))
				return true;

			// Escape is handled only if no child control consumed the key first, and then closes
			// the chooser like Cancel.
			if(e.Key == EKeys.Escape)
			{
				Click(null, EMouseButtons.Left);
				return true;
			}

			return false;
		}
	}
}
