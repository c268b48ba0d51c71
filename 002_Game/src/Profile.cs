/*
 * Name-entry dialog whose layout comes from resource, which subclasses set. Typed keys are
 * appended to the edit box by hand. OK copies the text into ProfileName, then closes only if the
 * overridable OK() returns true. ProfileAdd uses this to create a new user profile and make it
 * current, or to show a notice when the name is already taken.
 */
using Engine.EntitySystem;
using Engine.UISystem;
using Engine;

namespace Game
{
	public class Profile : Control
	{
		public string ProfileName
		{
			get { return _name; }
			set { _name = value; }
		}

		private string _name = string.Empty;

		/// <summary>
		/// Must be set before the control is attached, since OnAttach loads the layout from it.
		/// </summary>
		protected string resource;

		private Control window;

		private EditBox editBox;

		public Profile() { }

		public Profile( string a_name )
		{
			_name = a_name;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			TopMost = true;

			MouseCover = true;

			window = ControlDeclarationManager.Instance.CreateControl( resource );

			Controls.Add( window );

			( window.Controls["OK"] as Button ).Click += new Button.ClickDelegate( OK_Click );
			( window.Controls["Cancel"] as Button ).Click += new Button.ClickDelegate( Cancel_Click );
			editBox = window.Controls[ "Edit" ] as EditBox;
			if( editBox != null )
			{
				editBox.TextChange += new Control.DefaultEventDelegate( editBox_TextChange );
				if( _name != string.Empty )
				{
					editBox.Text = _name;
				}
			}

			BackColor = new Engine.MathEx.ColorValue( 0, 0, 0, 0.75f );
		}

		public void DisableButton( string a_name )
		{
			// Has an effect only after OnAttach has created the window.
			if( window != null )
			{
				( window.Controls[a_name] as Button ).Enable = false;
			}
		}

		private void editBox_TextChange( Control sender )
		{
			string str = sender.Text.Trim();
			// Blank or whitespace-only text disables OK.
			if( str.Length == 0 )
			{
				( window.Controls["OK"] as Button ).Enable = false;
			}
			else
			{
				( window.Controls["OK"] as Button ).Enable = true;
			}
		}

		/// <summary>
		/// Returning false keeps the dialog open after OK.
		/// </summary>
		protected virtual bool OK()
		{
			return true;
		}

		private void OK_Click( Button sender )
		{
			if( editBox != null )
			{
				_name = editBox.Text;
			}

			if( OK() )
			{
				SetShouldDetach();
			}
		}

		private void Cancel_Click( Button sender )
		{
			SetShouldDetach();
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			// While Control is held, key handling is skipped entirely.
			if( EngineApp.Instance.IsKeyPressed( EKeys.Control ) )
			{
				return false;
			}

			if( base.OnKeyDown( e ) )
			{
				return true;
			}

			if( e.Key == EKeys.Backspace )
			{
				if( ( editBox != null ) && ( editBox.Text.Length > 0 ) )
				{
					editBox.Text = editBox.Text.Remove( editBox.Text.Length - 1 );
				}
			}

			if( e.Key == EKeys.Enter )
			{
				// Enter confirms only when the text is non-blank, but the key is consumed either
				// way.
				if( ( editBox == null ) || ( editBox.Text.Trim().Length != 0 ) )
				{
					OK_Click( null );
				}
				return true;
			}

			if( e.Key == EKeys.Escape )
			{
				Cancel_Click( null );
				return true;
			}

			return false;
		}

		protected override bool OnKeyPress( KeyPressEvent e )
		{
			if( EngineApp.Instance.IsKeyPressed( EKeys.Control ) )
			{
				return false;
			}

			// Code 8 is backspace, which OnKeyDown already handles; every other character is
			// appended.
			if( e.KeyChar != 8 && editBox != null )
			{
				editBox.Text += e.KeyChar;
			}

			return false;
		}
	}

	public class ProfileAdd : Profile
	{
		public ProfileAdd()
		{
			resource = @"Gui\MyGUI\ProfileAdd.gui";
		}

		public ProfileAdd( string a_name )
			: base( a_name )
		{
			resource = @"Gui\MyGUI\ProfileAdd.gui";
		}

		protected override bool OK()
		{
			// If the name is taken, a notice is added as a child and the dialog stays open.
			if( HOUserProfileManager.Instance.GetUserProfile( ProfileName ) != null )
			{
				Controls.Add( new ProfileExist( ProfileName ) );
				return false;
			}
			HOUserProfileManager.Instance.CreateUserProfile( ProfileName );
			GameEngineApp.CurrentProfileName = ProfileName;
			return true;
		}
	}
}
