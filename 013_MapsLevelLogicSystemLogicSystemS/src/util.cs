/*
 * Gives level scripts static helpers that find HOCollected entities by name through
 * Entities.Instance and change their enabled, visible, collected, status and path-movement state.
 * Other helpers show or hide attached meshes, map objects and particles, and send translated
 * notes, dialog text and progress messages through GameMap.Instance. The collection checks count
 * collected entities in a list of names, and the easy-mode variants need only half the list,
 * rounded up. Static fields hold state shared by the scripts: note sizes and colors,
 * GlobalHelpIndex, ShahtaIndex and ShahtaName. Reset either restores these fields or, during world
 * loading, reads the door state. CheckAlmazState and CheckAlmazSet run status checks over fixed
 * sets of object names.
 */
using System;
using System.Collections.Generic;
using Engine.MapSystem;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;
using GameEntities;
using GameCommon;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public static partial class util
	{
		public struct PanelInfo
		{
			public string name;
			public int count;
			public bool active;
		}

		/// <summary>
		/// Sizes passed to GameMap.Instance.AddNote by the small, middle and big note helpers. The
		/// helpers pair each size with one of the colors below.
		/// </summary>
		public static float SmallSize = (float)0.018;
		public static float MiddleSize = (float)0.022;
		public static float BigSize = (float)0.026;

		public static ColorValue Blue = new ColorValue(0.03f, 0, 1);
		public static ColorValue Brown = new ColorValue(0.62f, 0, 0);
		public static ColorValue Black = new ColorValue(0, 0, 0);

		/// <summary>
		/// Reset sets this back to 1 when the serialization mode is not World.
		/// </summary>
		public static int ShahtaIndex = 1;
		/// <summary>
		/// Name of an object that MoveToNextShahta sets to status 3 and clicks before clearing the
		/// name. An empty name means no click is pending.
		/// </summary>
		public static string ShahtaName = string.Empty;

		/// <summary>
		/// Keys compare without regard to case, so "A11" and "a11" refer to the same entry.
		/// </summary>
		public static System.Collections.Generic.Dictionary<string, string> SmallNoteKeys =
			new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// a_value is a translation key looked up in the section named after the current map. a_key
		/// names the note, so StrikeoutNote and RemoveNote can act on it later.
		/// </summary>
		public static void AddBigNote(string a_key, string a_value)
		{
			GameMap.Instance.AddNote(a_key, Engine.LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), BigSize, Black);
		}

		public static void AddMiddleNote(string a_key, string a_value)
		{
			GameMap.Instance.AddNote(a_key, Engine.LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), MiddleSize, Blue);
		}

		public static void AddSmallNote(string a_key, string a_value)
		{
			GameMap.Instance.AddNote(a_key, Engine.LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown);
		}

		/// <summary>
		/// Puts the count before the translated text, so a count of 3 shows as "3 x " followed by
		/// the text.
		/// </summary>
		public static void AddSmallNote(string a_key, string a_value, int a_count)
		{
			GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " +
				Engine.LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown);
		}
		
		public static void AddSmallBlackNote(string a_key, string a_value, int a_count)
		{
			GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " +
				Engine.LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Black);
		}

		public static int ObjectsToCollect = 0;
		/// <summary>
		/// CheckAlmazState pre-increments this shared counter to hand out help indices. Fish
		/// objects raise it to their own index when a world is loaded.
		/// </summary>
		public static int GlobalHelpIndex = 0;

		/// <summary>
		/// Counts only names that resolve to HOCollected, so missing names affect neither total.
		/// With 10 found and 4 collected, it shows "6 x ..." in black. Once all found objects are
		/// collected, or nothing resolves (0 == 0), it strikes the note out instead.
		/// </summary>
		public static void AddSmallNote(string a_key, string a_value, string[] a_strings)
		{
			int count = 0, found = 0;

			foreach(string n in a_strings)
			{
				GameEntities.HOCollected o = Entities.Instance.GetByName(n) as HOCollected;
				if (o != null)
				{
					count++;

					if (o.Collected)
						found++;
				}
			}

			if (found == count)
			{
				GameMap.Instance.StrikeoutNote(a_key);
				return;
			}

			AddSmallBlackNote(a_key, a_value, count - found);
		}

		public static void StrikeoutNote(string a_key)
		{
			GameMap.Instance.StrikeoutNote(a_key);
		}

		public static void RemoveNote(string a_key)
		{
			GameMap.Instance.RemoveNote(a_key);
		}

		public static void StrikeoutNotes(string a_key)
		{
			GameMap.Instance.StrikeoutNotes(a_key);
		}

		public static void RemoveNotes(string a_key)
		{
			GameMap.Instance.RemoveNotes(a_key);
		}

		/// <summary>
		/// Advances the progress by one and clamps it at ProgressTotal. It then sends the ratio
		/// scaled by 86 and truncated: 5 of 10 gives 0.5 * 86 = 43, sent as "Progress:43".
		/// </summary>
		public static void StepProgress()
		{
			GameMap.Instance.ProgressCurrent += 1;
			if (GameMap.Instance.ProgressCurrent > GameMap.Instance.ProgressTotal)
				GameMap.Instance.ProgressCurrent = GameMap.Instance.ProgressTotal;

			float p = (float)GameMap.Instance.ProgressCurrent / (float)GameMap.Instance.ProgressTotal;
			p *= 86;
			int pi = (int)p;

			string m = "Progress:" + pi.ToString();
			GameMap.Instance.AddScreenMessage(m);
		}

		/// <summary>
		/// Same steps as StepProgress(), but it advances by a_step. Only the upper bound is
		/// clamped.
		/// </summary>
		public static void StepProgress(int a_step)
		{
			GameMap.Instance.ProgressCurrent += a_step;
			if (GameMap.Instance.ProgressCurrent > GameMap.Instance.ProgressTotal)
				GameMap.Instance.ProgressCurrent = GameMap.Instance.ProgressTotal;

			float p = (float)GameMap.Instance.ProgressCurrent / (float)GameMap.Instance.ProgressTotal;
			p *= 86;
			int pi = (int)p;

			string m = "Progress:" + pi.ToString();
			GameMap.Instance.AddScreenMessage(m);
		}

		/// <summary>
		/// Shows the big dialog with avatar "Standart". The Name message carries the raw key, and
		/// the Message carries its translation from the map name plus "Messages" section.
		/// </summary>
		public static void Say(string a_string)
		{
			GameMap.Instance.AddScreenMessage("SetDisabledAvatar:Standart");
			GameMap.Instance.ShowWindow("DialogBig");

			GameMap.Instance.AddScreenMessage("Name:" + a_string);
			GameMap.Instance.AddScreenMessage("Message:" +
				Engine.LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
		}

		public static void Say(string a_avatar,string a_string)
		{
			GameMap.Instance.AddScreenMessage("SetDisabledAvatar:" + a_avatar);
			GameMap.Instance.ShowWindow("DialogBig");

			GameMap.Instance.AddScreenMessage("Name:" + a_string);
			GameMap.Instance.AddScreenMessage("Message:" +
				Engine.LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
		}

		/// <summary>
		/// Packs the key, the avatar and the translated text into one message separated by '|'.
		/// </summary>
		public static void SayNPC(string a_avatar, string a_string)
		{
			GameMap.Instance.AddScreenMessage("NPCDialog|" + a_string + "|" + a_avatar + "|" +
				Engine.LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
		}

		public static void AvatarHelp(string a_string)
		{
			GameMap.Instance.AvatarHelp = a_string;
		}

		/// <summary>
		/// Enables and shows each listed HOCollected. Names that do not resolve are skipped.
		/// </summary>
		public static void EnableItemsToCollected(string[] a_subjList)
		{
			foreach (string s in a_subjList)
			{
				HOCollected o = Entities.Instance.GetByName(s) as HOCollected;
				if (o != null)
				{
					o.Enabled = true;
					o.Visible = true;
				}
			}
		}

		/// <summary>
		/// Every name counts toward the total, even when it does not resolve, so a missing object
		/// keeps the result false. On success it also enables and shows a_subjList.
		/// </summary>
		public static bool IsAllItemsCollected(string[] a_objList, string[] a_subjList)
		{
			int all = 0, founded = 0;

			foreach (string s in a_objList)
			{
				all++;

				HOCollected o = Entities.Instance.GetByName(s) as HOCollected;
				if (o != null && o.Collected)
					founded++;
			}

			if (all == founded)
			{
				EnableItemsToCollected(a_subjList);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns only the number collected. Names that do not resolve count as not collected.
		/// </summary>
		public static int CollectedItemsCount(string[] a_objList)
		{
			int all = 0, founded = 0;

			foreach (string s in a_objList)
			{
				all++;

				HOCollected o = Entities.Instance.GetByName(s) as HOCollected;
				if (o != null && o.Collected)
					founded++;
			}

			return founded;
		}

		/// <summary>
		/// Also shows the matching "Question_" marker, even when the object itself is not found.
		/// </summary>
		public static void ObjectEnable(string a_objectName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
				o.Enabled = true;
			
			VisibleQuestionMark(a_objectName, true);
		}
		/// <summary>
		/// Like ObjectEnable(string), but the marker's visibility comes from visQuestionMark.
		/// </summary>
		public static void ObjectEnable(string a_objectName, bool visQuestionMark)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
				o.Enabled = true;

			VisibleQuestionMark(a_objectName, visQuestionMark);
		}

		public static void ObjectsEnable(string[] a_subjList)
		{
			foreach (string s in a_subjList)
				ObjectEnable(s);
		}

		/// <summary>
		/// Disables the object and also hides its "Question_" marker.
		/// </summary>
		public static void ObjectDisable(string a_objectName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
				o.Enabled = false;

			VisibleQuestionMark(a_objectName, false);
		}

		/// <summary>
		/// Returns null when the name is missing or the entity is not an HOCollected.
		/// </summary>
		public static HOCollected GetObject(string a_objectName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
				return o;
			return null;
		}

		public static void SetHelpIndex(string[] names, int index)
		{
			foreach (string name in names)
			{
				SetHelpIndex(name, index);
			}
		}

		public static void SetHelpIndex(string name, int index)
		{
			HOCollected o = GetObject(name);
			if (o != null)
			{
				o.HelpIndex = index;
			}
		}

		/// <summary>
		/// Returns 0 for a missing object, which looks the same as an object whose index is 0.
		/// </summary>
		public static int GetHelpIndex(string name)
		{
			HOCollected o = GetObject(name);
			if (o != null)
			{
				return o.HelpIndex;
			}
			return 0;
		}

		/// <summary>
		/// The marker is a separate entity named "Question_" plus the object name, e.g.
		/// "Question_l6_Dragon01".
		/// </summary>
		public static void VisibleQuestionMark(string a_objectName, bool b_display)
		{
			HOCollected o = Entities.Instance.GetByName("Question_" + a_objectName) as HOCollected;
			if (o != null)
				o.Visible = b_display;

		}

		public static void ObjectsDisable(string[] a_subjList)
		{
			foreach (string s in a_subjList)
				ObjectDisable(s);
		}

		public static void ObjectsShow(string[] a_subjList)
		{
			foreach (string s in a_subjList)
				ObjectShow(s);
		}

		public static void ObjectShow(string a_objectName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
				o.Visible = true;
		}

		public static void ObjectHide(string a_objectName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
				o.Visible = false;
		}

		public static void ObjectsHide(string[] a_subjList)
		{
			foreach (string s in a_subjList)
				ObjectHide(s);
		}

		public static void ObjectCollected(string a_objectName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
				o.Collected = true;
		}

		public static void ObjectMoveOnPath(string a_objectName, GameEntities.MoveTypes a_type)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				o.MoveOnPath = a_type;
				o.AddTimer();
			}
		}

		public static void ObjectSetPos(string a_objectName, Vec3 a_pos)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
				o.Position = a_pos;
		}

		/// <summary>
		/// Hides only the first attached mesh whose alias matches exactly. Returns false when
		/// either the object or the mesh is not found.
		/// </summary>
		public static bool ObjectHideMesh(string a_objectName, string a_meshName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				foreach (MapObjectAttachedObject mo in o.AttachedObjects)
				{
					MapObjectAttachedMesh mesh = mo as MapObjectAttachedMesh;
					if (mesh != null)
					{
						if (mesh.Alias == a_meshName)
						{
							mesh.Visible = false;
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Mirrors ObjectHideMesh: it shows the first attached mesh whose alias matches exactly.
		/// </summary>
		public static bool ObjectShowMesh(string a_objectName, string a_meshName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				foreach (MapObjectAttachedObject mo in o.AttachedObjects)
				{
					MapObjectAttachedMesh mesh = mo as MapObjectAttachedMesh;
					if (mesh != null)
					{
						if (mesh.Alias == a_meshName)
						{
							mesh.Visible = true;
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The alias match ignores case and applies to every match. An attached map object also has
		/// its own MapObject made visible.
		/// </summary>
		public static void ObjectShowObject(string a_objectName, string a_aliasName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				foreach (MapObjectAttachedObject mo in o.AttachedObjects)
				{
					if (string.Compare(mo.Alias, a_aliasName, true) == 0)
					{
						MapObjectAttachedMapObject mesh = mo as MapObjectAttachedMapObject;
						if (mesh != null)
						{
							mesh.Visible = true;
							mesh.MapObject.Visible = true;
						}
						mo.Visible = true;
					}
				}
			}
		}

		/// <summary>
		/// Hides every attachment whose alias matches, ignoring case. The MapObject inside an
		/// attached map object is left as it is.
		/// </summary>
		public static void ObjectHideObject(string a_objectName, string a_aliasName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				foreach (MapObjectAttachedObject mo in o.AttachedObjects)
				{
					if (string.Compare(mo.Alias, a_aliasName, true) == 0)
						mo.Visible = false;
				}
			}
		}

		/// <summary>
		/// Shows the first hidden mesh whose alias contains a_meshName, comparing case-sensitively.
		/// Each call reveals one more matching mesh, and once none are hidden the call does
		/// nothing.
		/// </summary>
		public static void ObjectShowRandomMesh(string a_objectName, string a_meshName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				foreach (MapObjectAttachedObject mo in o.AttachedObjects)
				{
					MapObjectAttachedMesh mesh = mo as MapObjectAttachedMesh;
					if (mesh != null)
					{
						if (mesh.Alias.IndexOf(a_meshName) > -1 && !mesh.Visible)
						{
							mesh.Visible = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Unlike the mesh helpers, this changes every particle with the alias, not just the first.
		/// </summary>
		public static void ObjectShowParticles(string a_objectName, string a_partName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				foreach (MapObjectAttachedObject mo in o.AttachedObjects)
				{
					MapObjectAttachedParticle part = mo as MapObjectAttachedParticle;
					if (part != null)
					{
						if (part.Alias == a_partName)
						{
							part.Visible = true;
						}
					}
				}
			}
		}

		public static void ObjectHideParticles(string a_objectName, string a_partName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				foreach (MapObjectAttachedObject mo in o.AttachedObjects)
				{
					MapObjectAttachedParticle part = mo as MapObjectAttachedParticle;
					if (part != null)
					{
						if (part.Alias == a_partName)
						{
							part.Visible = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the material on every sub-object of each mesh whose alias matches. Meshes without a
		/// MeshObject are skipped.
		/// </summary>
		public static void ObjectMeshChangeMaterial(string a_objectName, string a_meshName, string a_matName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				foreach (MapObjectAttachedObject mo in o.AttachedObjects)
				{
					MapObjectAttachedMesh mesh = mo as MapObjectAttachedMesh;
					if (mesh != null)
					{
						if (mesh.Alias == a_meshName)
						{
							MeshObject mo2 = mesh.MeshObject;

							if (mo2 != null)
							{
								foreach (MeshObject.SubObject so in mo2.SubObjects)
								{
									so.MaterialName = a_matName;
								}
							}
						}
					}
				}
			}
		}

		public static void ObjectSetStatus(string a_objectName, int a_status)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
				o.Status = a_status;
		}

		/// <summary>
		/// Returns -1 for a missing object, so a real status of -1 cannot be told apart from a
		/// missing one.
		/// </summary>
		public static int ObjectGetStatus(string a_objectName)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
				return o.Status;
			return -1;
		}

		/// <summary>
		/// Adds a_status to the current status and returns the new value, or -1 when the object is
		/// not found.
		/// </summary>
		public static int ObjectChangeStatus(string a_objectName, int a_status)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				o.Status += a_status;
				return o.Status;
			}
			return -1;
		}

		/// <summary>
		/// The status is changed before OnClick, so the click runs with the updated value.
		/// </summary>
		public static int ObjectChangeStatusAndClick(string a_objectName, int a_status)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				o.Status += a_status;
				o.OnClick();
				return o.Status;
			}
			return -1;
		}

		public static int ObjectSetStatusAndClick(string a_objectName, int a_status)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				o.Status = a_status;
				o.OnClick();
				return o.Status;
			}
			return -1;
		}

		public static void ObjectSetMoveOnPath(string a_objectName, GameEntities.MoveTypes a_move)
		{
			HOCollected o = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (o != null)
			{
				o.MoveOnPath = a_move;
			}
		}

		/// <summary>
		/// Also handles swapped bounds by spanning up from the smaller value. NextFloat(r, 5, 2)
		/// returns 2 + d * 3 for d in [0, 1).
		/// </summary>
		public static float NextFloat(Random random, float minValue, float maxValue)
		{
			double dRnd = random.NextDouble();
			if (minValue < maxValue)
			{
				double num2 = ((double)maxValue) - ((double)minValue);
				return (float)(dRnd * num2 + minValue);
			}
			double num = ((double)minValue) - ((double)maxValue);
			return (float)(dRnd * num + maxValue);
		}

		public static float NextFloat(Random random)
		{
			return NextFloat(random, float.MinValue, float.MaxValue);
		}

		/// <summary>
		/// Calls Toggle with 2 as its first argument. Returns the manager, or null when the name
		/// does not resolve to a ToggleSceneManager.
		/// </summary>
		public static GameEntities.ToggleSceneManager Toggle(string togglerName, bool yes)
		{
			GameEntities.ToggleSceneManager o = Entities.Instance.GetByName(togglerName) as GameEntities.ToggleSceneManager;
			if (o != null)
			{
				o.Toggle((float)2, yes);
				return o;
			}
			return null;
		}

		public static GameEntities.ToggleSceneManager GetToggleSceneManager(string togglerName)
		{
			return Entities.Instance.GetByName(togglerName) as GameEntities.ToggleSceneManager;
		}

		/// <summary>
		/// Clearing the name after the click means a second call does nothing until ShahtaName is
		/// set again.
		/// </summary>
		public static void MoveToNextShahta()
		{
			if (!string.IsNullOrEmpty(ShahtaName))
			{
				ObjectSetStatusAndClick(ShahtaName, 3);
				ShahtaName = string.Empty;
			}
		}

		/// <summary>
		/// Proceeds when the three l6_Shahta statuses are equal, whatever their value. A missing
		/// object reads as -1, so three missing objects also pass.
		/// </summary>
		public static void CheckAlmazState()
		{
			int status0 = ObjectGetStatus("l6_Shahta01_0");
			int status1 = ObjectGetStatus("l6_Shahta02_0");
			int status2 = ObjectGetStatus("l6_Shahta03_0");

			if ((status0 == status1 && status0 == status2))
			{
				Say("almaz_set");
				AvatarHelp("set_almaz");

				ObjectsDisable(new string[]
						{
							"l6_Shahta01_0",
							"l6_Shahta02_0",
							"l6_Shahta03_0",
							"l6_vagonetka01_0",
							"l6_vagonetka011_0",
							"l6_vagonetka02_0",
							"l6_vagonetka03_0"
						});

				string[] helpers = new string[] 
				{ 
					"l6_almaz01_0",
					"l6_almaz02_0",
					"l6_almaz03_0",
					"l6_vertolet01_0" 
				};

				ObjectsEnable(helpers);

				// All four helpers first get the same index, then l6_vertolet01_0 is overwritten
				// with the next one. If the counter was 3, the almaz objects get 4 and
				// l6_vertolet01_0 gets 5.
				SetHelpIndex(helpers, ++GlobalHelpIndex);
				SetHelpIndex("l6_vertolet01_0", ++GlobalHelpIndex);

				ObjectSetStatus("l6_almaz01_0", 1);
				ObjectSetStatus("l6_almaz02_0", 1);
				ObjectSetStatus("l6_almaz03_0", 1);
			}
			else
			{
				Say("almaz_not_all");
			}
		}

		/// <summary>
		/// Succeeds only when all three l6_almaz statuses equal 2. Otherwise it enables
		/// l6_vertolet01_0.
		/// </summary>
		public static void CheckAlmazSet()
		{
			int status0 = ObjectGetStatus("l6_almaz01_0");
			int status1 = ObjectGetStatus("l6_almaz02_0");
			int status2 = ObjectGetStatus("l6_almaz03_0");

			if ((status0 == status1 && status0 == status2) && status0 == 2)
			{
				Say("almaz_all_done");
				ObjectDisable("l6_vertolet01_0");

				string[] args = new string[] 
					{
						"l6_Postament01_0",
						"l6_Postament02_0",
						"l6_Postament03_0",
						"l6_Postament04_0",
						"l6_almaz_0",
						"l6_almaz01_0",
						"l6_almaz02_0",
						"l6_almaz03_0"
					};

				ObjectsEnable(args);

				// Each listed object has its status raised by 1 and its click handler run, in
				// array order.
				foreach (string arg in args)
				{
					ObjectChangeStatusAndClick(arg, 1);
				}
				
				ObjectChangeStatus("l6_vertolet01_0", 1);
			}
			else
			{
				Say("almaz_set_done");
				ObjectEnable("l6_vertolet01_0");
			}
		}

		/// <summary>
		/// Sets the same rotation offset on every attached mesh, replacing any earlier offset. A
		/// null object is ignored.
		/// </summary>
		public static void ObjectRotate(HOCollected obj, Quat angle)
		{
			if (obj != null)
			{
				foreach (MapObjectAttachedObject mo in obj.AttachedObjects)
				{
					MapObjectAttachedMesh mesh = mo as MapObjectAttachedMesh;
					if (mesh != null)
					{
						mesh.RotationOffset = angle;
					}
				}
			}
		}

		/// <summary>
		/// Runs the text as an engine console command.
		/// </summary>
		public static void Exec(string a_command)
		{
			EngineConsole.Instance.ExecuteString(a_command);
		}

		/// <summary>
		/// During world loading, the counters keep their loaded values and postament.doorHasOpened
		/// is set to true when l6_door_0 has status 1. Otherwise every shared counter returns to
		/// its starting value and the door flag is cleared.
		/// </summary>
		public static void Reset()
		{
			if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World)
			{
				HOCollected door = GetObject("l6_door_0");
				if (door != null && door.Status == 1)
				{
					postament.doorHasOpened = true;
				}
			}
			else
			{
				ShahtaIndex = 1;
				ObjectsToCollect = 0;
				GlobalHelpIndex = 0;
				ShahtaName = string.Empty;
				postament.doorHasOpened = false;
			}
		}

		public static void AddSmallNoteEasyMode(string a_key, string a_value, string[] a_strings)
		{
			int count = 0, found = 0;

			foreach (string n in a_strings)
			{
				GameEntities.HOCollected o = Entities.Instance.GetByName(n) as HOCollected;
				if (o != null)
				{
					count++;

					if (o.Collected)
						found++;
				}
			}

			// The target is half the found count, rounded up. With 10 found and 3 collected the
			// target is 5 and the note shows "2 x ...". With 6 collected, diff is -1, which is
			// clamped to 1 with found set to the target, so the note is struck out.
			count = (int)Math.Ceiling((float)count/2f);

			int diff = count - found;
			if (diff < 1)
			{
				diff = 1;
				found = count;
			}

			if (found == count)
			{
				GameMap.Instance.StrikeoutNote(a_key);
				return;
			}

			AddSmallBlackNote(a_key, a_value, diff);
		}

		/// <summary>
		/// Calls ObjectCollected only on found objects that are not yet collected. When asked, it
		/// steps progress once for each of them, so the progress bar matches the number collected.
		/// </summary>
		public static void CollectRestObjects(string[] a_objList, bool doStepProgress)
		{
			foreach (string a_object in a_objList)
			{
				HOCollected c = Entities.Instance.GetByName(a_object) as HOCollected;
				if (c != null)
				{
					if (!c.Collected)
					{
						c.ObjectCollected();
						if(doStepProgress)
							StepProgress();
					}
				}
			}

			
		}

		/// <summary>
		/// Succeeds once half the list, rounded up, is collected, also when the count has passed
		/// it between calls.
		/// </summary>
		public static bool IsAllItemsCollectedEasyMode(string[] a_objList, string[] a_subjList)
		{
			int all = 0, founded = 0;

			foreach (string s in a_objList)
			{
				all++;

				HOCollected o = Entities.Instance.GetByName(s) as HOCollected;
				if (o != null && o.Collected)
					founded++;
			}

			// Ten names need 5 collected, and names that do not resolve still count toward the
			// total.
			all = (int)Math.Ceiling((float)all / 2f);

			if (founded >= all)
			{
				// On success, every listed object is disabled, collected or not, before a_subjList
				// is enabled and shown.
				foreach (string a_object in a_objList)
				{
					HOCollected c = Entities.Instance.GetByName(a_object) as HOCollected;
					if (c != null)
					{
						c.Enabled = false;
					}
				}
				
				EnableItemsToCollected(a_subjList);
				return true;
			}

			return false;
		}

		public static string[] pogrebAlmazNames = new string[]
		{
			"l6d_almaz_0",
			"l6d_almaz01_0",
			"l6d_almaz02_0",
			"l6d_almaz03_0",
			"l6d_almaz04_0",
			"l6d_almaz05_0",
			"l6d_almaz06_0",
			"l6d_almaz07_0"
		};
	}
}
