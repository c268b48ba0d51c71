using System;

namespace Game
{
	/// <summary>
	/// Asks to delete a profile; OK deletes it.
	/// </summary>
	public class ProfileDelete : Profile
	{
		public ProfileDelete( string name )
			: base( name )
		{
			resource = "Gui\\MyGUI\\ProfileDelete.gui";
		}

		protected override bool OK()
		{
			HOUserProfileManager.Instance.DeleteUserProfile( ProfileName );
			return true;
		}
	}
}
