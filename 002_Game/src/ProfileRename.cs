/*
 * Profile dialog that renames an existing user profile, loading its layout from the ProfileRename
 * GUI file.
 */
using System;

namespace Game
{
	public class ProfileRename : Profile
	{
		string oldName = string.Empty;

		public ProfileRename()
		{
			resource = "Gui\\MyGUI\\ProfileRename.gui";
		}

		public ProfileRename(string name)
			: base(name)
		{
			resource = "Gui\\MyGUI\\ProfileRename.gui";
			oldName = name;
		}

		protected override bool OK()
		{
			bool retVal = true;
			
			// Keeping the same name succeeds without a change; a name already in use opens
			// ProfileExist and returns false.
			if(String.Compare(oldName, ProfileName) != 0)
			{

				if(HOUserProfileManager.Instance.GetUserProfile(ProfileName) != null)
				{
					Controls.Add(new ProfileExist(ProfileName));
					retVal = false;
				}
				else
				{
					HOUserProfileManager.Instance.ChangeUserName(oldName, ProfileName);
				}
			}

			return retVal;
		}
	}
}
