/*
 * Static helpers that the map's logic scripts call to steer notes, dialogs, progress and level
 * objects by entity name. Each object helper looks the name up with Entities.Instance.GetByName
 * and casts it to HOCollected, and does nothing when the name is missing or resolves to another
 * type. Note helpers translate text in a section named after the current map and hand it to
 * GameMap with a fixed size and colour. Dialog and progress helpers talk to the UI through
 * formatted screen messages. The collection helpers count Collected flags over name lists to
 * update a counted note or, once the target is met, enable the next set of items; the EasyMode
 * variants halve that target.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	using System;
	using Engine;
	using Engine.EntitySystem;
	using Engine.EntitySystem.LogicSystem;
	using Engine.FileSystem;
	using Engine.MapSystem;
	using Engine.MathEx;
	using Engine.Physics;
	using Engine.Renderer;
	using Engine.Scripting;
	using Engine.EntitySystem.LogicSystem.Assembling;
	using Engine.UISystem;
	using GameCommon;
	using Engine.Sound;
	using Engine.NetworkSystem;
	using Engine.MapSystem;
	using Engine.Sound;
	using GameEntities;

	public static class GameUtil
	{
		public struct PanelInfo
		{
			public string name;
			public int count;
			public bool active;
		}

		/// <summary>
		/// Size values passed to AddNote: the small, counted and black small notes use SmallSize,
		/// AddMiddleNote uses MiddleSize, and AddBigNote and MapLogic's "Find:" header use BigSize.
		/// </summary>
		public static float SmallSize = 0.018f;
		public static float MiddleSize = 0.022f;
		public static float BigSize = 0.026f;

		/// <summary>
		/// Note colours: AddMiddleNote uses Blue, the plain and counted AddSmallNote use Brown, and
		/// AddBigNote and AddSmallBlackNote use Black.
		/// </summary>
		public static ColorValue Blue = new ColorValue(0.03f, 0.0f, 1.0f);
		public static ColorValue Brown = new ColorValue(0.62f, 0.0f, 0.0f);
		public static ColorValue Black = new ColorValue(0.0f, 0.0f, 0.0f);

		/// <summary>
		/// a_key identifies the note for later StrikeoutNote or RemoveNote calls, and a_value is a
		/// translation key looked up in the section named after the current map; the next three
		/// helpers differ only in size, colour and a count prefix.
		/// </summary>
		public static void AddBigNote(string a_key, string a_value)
		{
			GameMap.Instance.AddNote(a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), BigSize, Black);
		}

		public static void AddMiddleNote(string a_key, string a_value)
		{
			GameMap.Instance.AddNote(a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), MiddleSize, Blue);
		}

		public static void AddSmallNote(string a_key, string a_value)
		{
			GameMap.Instance.AddNote(a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown);
		}

		/// <summary>
		/// Prefixes the translated text with the count, e.g. a_count 3 gives "3 x " followed by the
		/// translation.
		/// </summary>
		public static void AddSmallNote(string a_key, string a_value, int a_count)
		{
			GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown);
		}

		/// <summary>
		/// Same text as the counted AddSmallNote but in Black; the list-counting overloads use it
		/// to show how many items are still missing.
		/// </summary>
		public static void AddSmallBlackNote(string a_key, string a_value, int a_count)
		{
			GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Black);
		}

		/// <summary>
		/// Counts only names that resolve to HOCollected entities, so unknown names add to neither
		/// count. When every found item is collected the note is struck out; otherwise it is
		/// rewritten with the number still missing, e.g. 5 found and 2 collected shows "3 x". An
		/// empty or fully unresolved list gives 0 == 0 and strikes the note out.
		/// </summary>
		public static void AddSmallNote(string a_key, string a_value, string[] a_strings)
		{
			int needCount = 0;
			int collectCount = 0;
			foreach (var objName in a_strings)
			{
				var entObj = Entities.Instance.GetByName(objName) as HOCollected;
				if (entObj != null)
				{
					needCount++;
					if (entObj.Collected)
						collectCount++;
				}
			}
			if (collectCount == needCount)
				GameMap.Instance.StrikeoutNote(a_key);
			else
				AddSmallBlackNote(a_key, a_value, needCount - collectCount);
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
		/// Advances the map's progress counter by one, clamped at ProgressTotal, then sends the
		/// ratio scaled by 86 and truncated as a "Progress:" screen message; e.g. 3 of 10 gives 0.3
		/// * 86 = 25.8, sent as Progress:25.
		/// </summary>
		public static void StepProgress()
		{
			GameMap.Instance.ProgressCurrent += 1;
			if (GameMap.Instance.ProgressCurrent > GameMap.Instance.ProgressTotal)
				GameMap.Instance.ProgressCurrent = GameMap.Instance.ProgressTotal;
			float curPercent = (float)GameMap.Instance.ProgressCurrent / GameMap.Instance.ProgressTotal;
			curPercent *= 86;
			int vis = (int)curPercent;
			string screenMessage = string.Format("Progress:{0}", vis);
			GameMap.Instance.AddScreenMessage(screenMessage);
		}

		/// <summary>
		/// Sets the Standart avatar, opens DialogBig, then posts the key untranslated as Name and
		/// its translation from the map's "Messages" section as Message.
		/// </summary>
		public static void Say(string a_string)
		{
			GameMap.Instance.AddScreenMessage("SetDisabledAvatar:Standart");
			GameMap.Instance.ShowWindow("DialogBig");
			GameMap.Instance.AddScreenMessage("Name:" + a_string);
			GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
		}

		/// <summary>
		/// Same sequence as Say(string) but with a caller-chosen avatar name.
		/// </summary>
		public static void Say(string a_avatar, string a_string)
		{
			GameMap.Instance.AddScreenMessage("SetDisabledAvatar:" + a_avatar);
			GameMap.Instance.ShowWindow("DialogBig");
			GameMap.Instance.AddScreenMessage("Name:" + a_string);
			GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
		}

		/// <summary>
		/// Packs key, avatar and translated text into one pipe-separated NPCDialog message rather
		/// than opening DialogBig itself.
		/// </summary>
		public static void SayNPC(string a_avatar, string a_string)
		{
			GameMap.Instance.AddScreenMessage("NPCDialog|" + a_string + "|" + a_avatar + "|" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
		}

		public static void AvatarHelp(string a_string)
		{
			GameMap.Instance.AvatarHelp = a_string;
		}

		/// <summary>
		/// Makes each named item both enabled and visible; names that don't resolve to HOCollected
		/// are skipped.
		/// </summary>
		public static void EnableItemsToCollected(string[] a_subjList)
		{
			foreach (string subjName in a_subjList)
			{
				HOCollected obj = Entities.Instance.GetByName(subjName) as HOCollected;
				if (obj != null)
				{
					obj.Enabled = true;
					obj.Visible = true;
				}
			}
		}

		/// <summary>
		/// Unlike the note counter, every name counts toward the total even when it doesn't
		/// resolve, so an unknown name keeps the result false, and an empty list returns true. On
		/// success the subject items are enabled before returning.
		/// </summary>
		public static bool IsAllItemsCollected(string[] a_objList, string[] a_subjList)
		{
			int objCount = 0;
			int objCollectedCount = 0;
			foreach (string objName in a_objList)
			{
				objCount++;
				HOCollected obj = Entities.Instance.GetByName(objName) as HOCollected;
				if (obj != null)
				{
					if (obj.Collected)
						objCollectedCount++;
				}
			}
			if (objCount == objCollectedCount)
			{
				EnableItemsToCollected(a_subjList);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns only how many of the named items are collected; unresolved names add nothing.
		/// </summary>
		public static int CollectedItemsCount(string[] a_objList)
		{
			int objCount = 0;
			int objCollectedCount = 0;
			foreach (string objName in a_objList)
			{
				objCount++;
				HOCollected obj = Entities.Instance.GetByName(objName) as HOCollected;
				if (obj != null)
				{
					if (obj.Collected)
						objCollectedCount++;
				}
			}
			return objCollectedCount;
		}
		
		/// <summary>
		/// Enables the item without changing its visibility and shows its marker named with the
		/// Question_ prefix, e.g. l11_Neft_0 and Question_l11_Neft_0. The two lookups are
		/// independent, so a missing one doesn't stop the other.
		/// </summary>
		public static void ObjectEnable(string a_objectName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
				obj.Enabled = true;
			HOCollected obj2 = Entities.Instance.GetByName("Question_" + a_objectName) as HOCollected;
			if (obj2 != null)
				obj2.Visible = true;
		}

		public static void ObjectsEnable(string[] a_subjList)
		{
			foreach (string subjName in a_subjList)
			{
				ObjectEnable(subjName);
			}
		}

		/// <summary>
		/// Mirror of ObjectEnable: disables the item and hides its Question_ marker.
		/// </summary>
		public static void ObjectDisable(string a_objectName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
				obj.Enabled = false;
			HOCollected obj2 = Entities.Instance.GetByName("Question_" + a_objectName) as HOCollected;
			if (obj2 != null)
				obj2.Visible = false;
		}

		public static void ObjectsDisable(string[] a_subjList)
		{
			foreach (string subjName in a_subjList)
			{
				ObjectDisable(subjName);
			}
		}

		public static void ObjectShow(string a_objectName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
				obj.Visible = true;
		}

		public static void ObjectHide(string a_objectName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
				obj.Visible = false;
		}

		/// <summary>
		/// Sets the Collected flag directly, whereas CollectRestObjects calls the object's
		/// ObjectCollected method.
		/// </summary>
		public static void ObjectCollected(string a_objectName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
				obj.Collected = true;
		}

		/// <summary>
		/// Sets the path movement type and then calls AddTimer on the object; ObjectSetMoveOnPath
		/// performs the same steps.
		/// </summary>
		public static void ObjectMoveOnPath(string a_objectName, MoveTypes a_type)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
			{
				obj.MoveOnPath = a_type;
				obj.AddTimer();
			}
		}

		public static void ObjectSetPos(string a_objectName, Vec3 a_pos)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
				obj.Position = a_pos;
		}

		/// <summary>
		/// Hides every attached mesh whose alias equals a_meshName exactly and skips non-mesh
		/// attachments; ObjectShowMesh below does the reverse.
		/// </summary>
		public static void ObjectHideMesh(string a_objectName, string a_meshName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
			{
				foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
				{
					var mesh = attObj as MapObjectAttachedMesh;
					if (mesh != null && mesh.Alias == a_meshName)
						mesh.Visible = false;
				}
			}
		}

		public static void ObjectShowMesh(string a_objectName, string a_meshName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
			{
				foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
				{
					var mesh = attObj as MapObjectAttachedMesh;
					if (mesh != null && mesh.Alias == a_meshName)
						mesh.Visible = true;
				}
			}
		}
		
		/// <summary>
		/// Shows only the first attached mesh, in AttachedObjects order, whose alias contains
		/// a_meshName and is still hidden, then stops. With aliases part1 and part2 both hidden,
		/// the first call shows part1 and the next shows part2; once all matches are visible,
		/// further calls change nothing.
		/// </summary>
		public static void ObjectShowRandomMesh(string a_objectName, string a_meshName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
			{
				foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
				{
					var mesh = attObj as MapObjectAttachedMesh;
					if (mesh != null && mesh.Alias.IndexOf(a_meshName) > -1 && mesh.Visible == false)
					{
						mesh.Visible = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Shows every attached particle whose alias matches exactly; ObjectHideParticles below
		/// hides them the same way.
		/// </summary>
		public static void ObjectShowParticles(string a_objectName, string a_partName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
			{
				foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
				{
					var part = attObj as MapObjectAttachedParticle;
					if (part != null && part.Alias == a_partName)
						part.Visible = true;
				}
			}
		}

		public static void ObjectHideParticles(string a_objectName, string a_partName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
			{
				foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
				{
					var part = attObj as MapObjectAttachedParticle;
					if (part != null && part.Alias == a_partName)
						part.Visible = false;
				}
			}
		}

		/// <summary>
		/// Assigns a_matName to every sub-object of each attached mesh with a matching alias;
		/// meshes without a MeshObject are skipped.
		/// </summary>
		public static void ObjectMeshChangeMaterial(string a_objectName, string a_meshName, string a_matName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
			{
				foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
				{
					var attMesh = attObj as MapObjectAttachedMesh;
					if (attMesh != null && attMesh.Alias == a_meshName)
					{
						var mesh = attMesh.MeshObject;
						if (mesh != null)
							foreach (MeshObject.SubObject subMesh in mesh.SubObjects)
								subMesh.MaterialName = a_matName;
					}
				}
			}
		}

		public static void ObjectSetStatus(string a_objectName, int a_status)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
				obj.Status = a_status;
		}
		
		/// <summary>
		/// Returns -1 when the name doesn't resolve, which can't be told apart from a stored status
		/// of -1.
		/// </summary>
		public static int ObjectGetStatus(string a_objectName)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
				return obj.Status;
			return -1;
		}

		/// <summary>
		/// Adds a_status as a delta, e.g. status 2 with a_status 3 gives 5, and returns the new
		/// value, or -1 when the name doesn't resolve.
		/// </summary>
		public static int ObjectChangeStatus(string a_objectName, int a_status)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
			{
				obj.Status += a_status;
				return obj.Status;
			}
			return -1;
		}

		public static void ObjectSetMoveOnPath(string a_objectName, MoveTypes a_move)
		{
			HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (obj != null)
			{
				obj.MoveOnPath = a_move;
				obj.AddTimer();
			}
		}
		
		/// <summary>
		/// Runs the string as an engine console command; MapLogic uses this to reopen a puzzle GUI.
		/// </summary>
		public static void Exec(string a_command)
		{
			EngineConsole.Instance.ExecuteString(a_command);
		}

		/// <summary>
		/// Easy-mode note: the target is half the found items rounded up, e.g. 5 found needs 3.
		/// With 1 collected the note reads "2 x". Once collected reaches or passes the target,
		/// count drops below 1 and is clamped to 1 with collectCount set to the target, so the note
		/// is struck out instead.
		/// </summary>
		public static void AddSmallNoteEasyMode(string a_key, string a_value, string[] a_strings)
		{
			int needCount = 0;
			int collectCount = 0;
			foreach (var objName in a_strings)
			{
				var entObj = Entities.Instance.GetByName(objName) as HOCollected;
				if (entObj != null)
				{
					needCount++;
					if (entObj.Collected)
						collectCount++;
				}
			}
			needCount = (int)Math.Ceiling(needCount / 2f);
			int count = needCount - collectCount;
			if (count < 1)
			{
				count = 1;
				collectCount = needCount;
			}
			if (collectCount == needCount)
				GameMap.Instance.StrikeoutNote(a_key);
			else
				AddSmallBlackNote(a_key, a_value, count);
		}

		/// <summary>
		/// Counts every name toward the total, as IsAllItemsCollected does, before halving it.
		/// </summary>
		public static bool IsAllItemsCollectedEasyMode(string[] a_objList, string[] a_subjList)
		{
			int objCount = 0;
			int objCollectedCount = 0;
			foreach (string objName in a_objList)
			{
				objCount++;
				HOCollected obj = Entities.Instance.GetByName(objName) as HOCollected;
				if (obj != null)
				{
					if (obj.Collected)
						objCollectedCount++;
				}
			}

			// The needed number is half the list, rounded up; collecting more than that also
			// returns true.
			objCount = (int)Math.Ceiling(objCount / 2f);
			
			if (objCollectedCount >= objCount)
			{
				// On success every found item in the list is disabled, including uncollected ones,
				// before the subject items are enabled.
				foreach (string objName in a_objList)
				{
					HOCollected obj = Entities.Instance.GetByName(objName) as HOCollected;
					if (obj != null)
						obj.Enabled = false;
				}
				EnableItemsToCollected(a_subjList);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Calls ObjectCollected on each found item not yet collected and, when doStepProgress is
		/// set, steps progress once per such item; already collected or unresolved names are
		/// skipped.
		/// </summary>
		public static void CollectRestObjects(string[] a_objList, bool doStepProgress)
		{
			foreach (string objName in a_objList)
			{
				HOCollected obj = Entities.Instance.GetByName(objName) as HOCollected;
				if (obj != null && !obj.Collected)
				{
					obj.ObjectCollected();
					if (doStepProgress)
						StepProgress();
				}
			}
		}

	}
}
