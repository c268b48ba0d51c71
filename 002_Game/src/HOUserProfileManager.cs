/*
 * Keeps a case-insensitive in-memory map of user profiles, loaded from the subfolders of a
 * profiles root folder, and tracks which profile is current. A lazily created singleton loads
 * every profile when it is first accessed. The static CurrentUserName property carries a config
 * attribute and passes reads and writes through to that instance. Create, rename, delete and reset
 * all trim the name and look it up in the map. Switching the current profile clears the flag on
 * the old profile, sets it on the new one, and saves both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Engine;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.UISystem;
using Engine.SoundSystem;
using Engine.Utils;

using Game;
using GameEntities;

namespace Game
{
	public class HOUserProfileManager
	{
		/// <summary>
		/// Keys are compared with CurrentCultureIgnoreCase, so "Bob" and "bob" find the same
		/// profile.
		/// </summary>
		Dictionary<string, HOUserProfile> _userProfiles = new Dictionary<string, HOUserProfile>(StringComparer.CurrentCultureIgnoreCase);
		HOUserProfile _currentUserProfile;

		#region Instance
		static HOUserProfileManager _instance = null;
		public static HOUserProfileManager Instance
		{
			get
			{
				// The first access builds the manager, which reads all profile folders from disk
				// through InitUserProfiles.
				if (_instance == null)
					_instance = new HOUserProfileManager();
				return _instance;
			}
		}
		#endregion

		protected HOUserProfileManager()
		{
			InitUserProfiles();
		}

		#region ConfigAttributes

		static bool generatePreview = true;
		[ConfigAttribute("User", "generatePreview")]
		public static bool GeneratePreview
		{
			get { return generatePreview; }
			set { generatePreview = value; }
		}

		[ConfigAttribute("User", "CurrentUserName")]
		public static string CurrentUserName
		{
			get
			{
				// When no profile is current, the config value is the empty string.
				if (Instance.CurentUserProfile == null)
					return string.Empty;
				return Instance.CurentUserProfile.Name;
			}
			// The result is ignored, so an unknown or empty name leaves the current profile
			// unchanged.
			set { Instance.SetCurrentUserProfile(value); }
		}
		#endregion
		public HOUserProfile GetUserProfile(string a_userName)
		{
			HOUserProfile returnObject = null;
			if (!string.IsNullOrEmpty(a_userName))
			{
				a_userName = a_userName.Trim();
			}
			if (!string.IsNullOrEmpty(a_userName))
			{
				_userProfiles.TryGetValue(a_userName, out returnObject);
			}
			return returnObject;
		}


		public bool SetCurrentUserProfile(string a_userName)
		{
			if (!string.IsNullOrEmpty(a_userName))
			{
				a_userName = a_userName.Trim();
			}
			if (!string.IsNullOrEmpty(a_userName))
			{
				HOUserProfile newCurrentUser = null;
				// This is false when the name is unknown or the profile is already current, so
				// selecting the same profile twice saves nothing and returns false.
				if (_userProfiles.TryGetValue(a_userName, out newCurrentUser) && _currentUserProfile != newCurrentUser)
				{
					if (_currentUserProfile != null)
					{
						_currentUserProfile.Current = false;
						_currentUserProfile.SaveProfile();
					}
					if (newCurrentUser != null)
					{
						newCurrentUser.Current = true;
						newCurrentUser.SaveProfile();
						_currentUserProfile = newCurrentUser;
						return true;
					}
				}
			}
			return false;
		}
		public HOUserProfile CurentUserProfile
		{
			get { return _currentUserProfile; }
		}

		public void Clear()
		{
			_userProfiles.Clear();
		}

		public HOUserProfile CreateUserProfile(string a_userName)
		{
			HOUserProfile returnObject = null;
			if (!string.IsNullOrEmpty(a_userName))
			{
				a_userName = a_userName.Trim();
			}
			if (!string.IsNullOrEmpty(a_userName))
			{
				returnObject = GetUserProfile(a_userName);
				if (returnObject == null)
				{
					// A new profile is stored under the trimmed name. SetCurrentUserProfile then
					// runs for both new and existing profiles, so creating an existing name simply
					// selects it.
					returnObject = HOUserProfile.CreateUserProfile(UserProfilesRootPath, a_userName);
					if (returnObject != null)
					{
						_userProfiles[a_userName] = returnObject;
					}
				}
				if (returnObject != null)
					SetCurrentUserProfile(a_userName);
			}
			return returnObject;
		}

		public bool ChangeUserName(string a_oldName, string a_newName)
		{
			try
			{
				if (!string.IsNullOrEmpty(a_oldName))
				{
					a_oldName = a_oldName.Trim();
				}
				if (!string.IsNullOrEmpty(a_newName))
				{
					a_newName = a_newName.Trim();
				}
				// Names are compared ignoring case, so renaming "bob" to "Bob" is rejected and
				// returns false.
				if (!string.IsNullOrEmpty(a_oldName) && !string.IsNullOrEmpty(a_newName) && (string.Compare(a_oldName, a_newName, true) != 0))
				{
					HOUserProfile profile = null;
					if (_userProfiles.TryGetValue(a_oldName, out profile))
					{
						// The rename is refused when the new name already exists in any letter
						// case, because the map ignores case.
						if (!_userProfiles.ContainsKey(a_newName))
						{
							profile.Name = a_newName;
							if (profile.SaveProfile())
							{
								if (_userProfiles.Remove(a_oldName))
									_userProfiles[a_newName] = profile;
							}
							return true;
						}
					}
				}
			}
			catch { }
			return false;
		}

		public bool DeleteUserProfile(string a_userName)
		{
			try
			{
				if (!string.IsNullOrEmpty(a_userName))
					a_userName = a_userName.Trim();
				if (!string.IsNullOrEmpty(a_userName))
				{
					HOUserProfile profileToDelete = null;
					if (_userProfiles.TryGetValue(a_userName, out profileToDelete))
					{
						// The folder is deleted recursively before the map is touched. If the
						// deletion throws, the catch returns false and the map stays unchanged.
						if (Directory.Exists(profileToDelete.DirectoryPath))
							Directory.Delete(profileToDelete.DirectoryPath, true);

						profileToDelete = _userProfiles[a_userName];
						_userProfiles.Remove(a_userName);
						if (_currentUserProfile == profileToDelete)
						{
							_currentUserProfile = null;
							// When the deleted profile was current, the first remaining key in
							// dictionary enumeration order becomes current. With no profiles left,
							// the current profile stays null.
							foreach (string key in _userProfiles.Keys)
							{
								SetCurrentUserProfile(key);
								break;
							}
						}
					}
				}
				// This also returns true when the name is empty or not found.
				return true;
			}
			catch { }
			return false;
		}

		public void ResetUserProfile(string a_userName)
		{
			if (!string.IsNullOrEmpty(a_userName))
			{
				a_userName = a_userName.Trim();
			}
			if (!string.IsNullOrEmpty(a_userName))
			{
				HOUserProfile profile = null;
				if (_userProfiles.TryGetValue(a_userName, out profile))
				{
					profile.Reset();
				}
			}
		}
		public static string UserProfilesRootPath
		{
			get
			{
				string path;
				try
				{
					path = Path.Combine(VirtualFileSystem.UserDirectoryPath, "UserProfiles");
					if (!Directory.Exists(path))
					{
						Directory.CreateDirectory(path);
					}

				}
				catch
				{
                    // If the user directory cannot be used, profiles are kept under the system
                    // temp folder instead.
                    path = Path.Combine(Path.GetTempPath(), "UserProfiles");
					if (!Directory.Exists(path))
					{
						Directory.CreateDirectory(path);
					}
				}
				return path;
			}
		}

		public List<string> UserProfiles
		{
			get
			{
				// Returns a sorted copy of the names, so callers can change the list without
				// affecting the map.
				List<string> returnList = new List<string>(_userProfiles.Count);
				returnList.AddRange(_userProfiles.Keys);
				returnList.Sort();
				return returnList;
			}
		}


		protected void InitUserProfiles()
		{
			try
			{
				// Loading starts from an empty map.
				Clear();
				string rootPath = UserProfilesRootPath;
				if (!string.IsNullOrEmpty(rootPath))
				{
					DirectoryInfo rootDirInfo = new DirectoryInfo(rootPath);
					DirectoryInfo[] profileDires = rootDirInfo.GetDirectories();
					if (profileDires != null)
					{
						HOUserProfile profile = null;
						foreach (DirectoryInfo dirInfo in profileDires)
						{
							profile = HOUserProfile.GetUserProfile(dirInfo.FullName);
							if ((profile != null) && !string.IsNullOrEmpty(profile.Name))
							{
								// A later folder whose profile has the same name, in any case,
								// replaces the earlier entry.
								_userProfiles[profile.Name] = profile;
								if (profile.Current)
								{
									_currentUserProfile = profile;
								}
							}
						}
						if (_currentUserProfile == null)
						{
							// If no loaded profile is flagged current, this uses the value read
							// from the last folder enumerated. For example, with folders A and B
							// and neither flagged, B's profile is used.
							_currentUserProfile = profile;
						}
					}
				}
			}
			catch { }
		}
	}
}
