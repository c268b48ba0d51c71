/*
 * Shared static helpers called by the level's click scripts. Most look an entity up with
 * Entities.Instance.GetByName and cast it to HOCollected, silently skipping names that are missing
 * or of another type. They then change Enabled, Visible, Collected, Status, movement, or attached
 * meshes and particles. The rest wrap GameMap: keyed notes translated in the map's language group,
 * the progress bar, and text commands sent through AddScreenMessage for dialogs and inventory. The
 * easy-mode section halves collection targets and finishes the remaining objects once the halved
 * target is met.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.SoundSystem;
using Engine.UISystem;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;
using GameCommon;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
    public static class util
    {
        #region 'Signals' function
        /// <summary>
        /// Every note helper translates a_value in the group named after the current map and passes
        /// a size and colour from the fields at the bottom. The variants differ only in those two
        /// values and an optional count prefix, and a_key is the handle later given to
        /// StrikeoutNote and RemoveNote.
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
        public static void AddSmallNote(string a_key, string a_value, int a_count)
        {
            // The count is prefixed as text: a_count 3 gives '3 x ' followed by the translated
            // value.
            GameMap.Instance.AddNote(a_key, a_count + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown);
        }
        public static void AddSmallBlackNote(string a_key, string a_value)
        {
            GameMap.Instance.AddNote(a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Black);
        }
        public static void AddSmallBlackNote(string a_key, string a_value, int a_count)
        {
            GameMap.Instance.AddNote(a_key, a_count + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Black);            
        }
        /// <summary>
        /// Shows how many named objects are still uncollected, or strikes the note out when none
        /// remain. Only names that resolve to an HOCollected count toward either total, so if none
        /// resolve or the array is empty, both counts are 0 and the note is struck out. Example: 4
        /// resolved, 1 collected gives a small black note '3 x &lt;text&gt;'.
        /// </summary>
        public static void AddSmallNote(string a_key, string a_value, string[] a_strings)
        {
            int objCount = 0;
            int objCurrent = 0;
            foreach (string objName in a_strings)
            {
                HOCollected obj = Entities.Instance.GetByName(objName) as HOCollected;
                if (obj != null)
                {
                    objCount++;
                    if (obj.Collected)
                    {                        
                        objCurrent++;
                    }
                }
            }
            if (objCurrent == objCount)
            {
                GameMap.Instance.StrikeoutNote(a_key);
                return;
            }
            AddSmallBlackNote(a_key, a_value, objCount - objCurrent);            
        }
        public static void StrikeoutNote(string a_key)
        {
            GameMap.Instance.StrikeoutNote(a_key);
        }
        public static void RemoveNote(string a_key)
        {
            GameMap.Instance.RemoveNote(a_key);
        }
        /// <summary>
        /// The plural forms forward to GameMap's own StrikeoutNotes and RemoveNotes, not to a loop
        /// over the singular helpers.
        /// </summary>
        public static void StrikeoutNotes(string a_key)
        {
            GameMap.Instance.StrikeoutNotes(a_key);
        }
        public static void RemoveNotes(string a_key)
        {
            GameMap.Instance.RemoveNotes(a_key);
        }
        /// <summary>
        /// Advances the progress counter by one, clamped to ProgressTotal, and posts it scaled to
        /// the range 0 to 86 with the fraction truncated. Example: 3 of 10 gives 0.3 * 86 = 25.8,
        /// sent as 'Progress:25'. A call when already at the total keeps it there and resends
        /// 'Progress:86'.
        /// </summary>
        public static void StepProgress()
        {
            GameMap.Instance.ProgressCurrent++;
            if (GameMap.Instance.ProgressCurrent > GameMap.Instance.ProgressTotal)
            {
                GameMap.Instance.ProgressCurrent = GameMap.Instance.ProgressTotal;
            }
            // The float cast keeps this from being integer division, which would give 0 for every
            // value below the total.
            float progressValue = (float)GameMap.Instance.ProgressCurrent / GameMap.Instance.ProgressTotal;
            progressValue *= 86;
            int progress = (int)(progressValue);
            string str = "Progress:" + progress.ToString();
            GameMap.Instance.AddScreenMessage(str);
        }
        /// <summary>
        /// Opens the big dialog with the 'Standart' avatar. The key a_string is sent unchanged as
        /// the name, and its translation from the map's 'Messages' group is sent as the text.
        /// </summary>
        public static void Say(string a_string)
        {
            GameMap.Instance.AddScreenMessage("SetDisabledAvatar:Standart");
            GameMap.Instance.ShowWindow("DialogBig");
            GameMap.Instance.AddScreenMessage("Name:" + a_string);
            GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
        }
        /// <summary>
        /// Same sequence with a caller-chosen avatar.
        /// </summary>
        public static void Say(string a_avatar, string a_string)
        {
            GameMap.Instance.AddScreenMessage("SetDisabledAvatar:" + a_avatar);
            GameMap.Instance.ShowWindow("DialogBig");
            GameMap.Instance.AddScreenMessage("Name:" + a_string);
            GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
        }
        public static void SayNPC(string a_avatar, string a_string)
        {
            // Packs everything into one pipe-separated message, key first, then avatar, then
            // translated text. For example, SayNPC("samurai", "samurai_error") sends
            // 'NPCDialog|samurai_error|samurai|' followed by the translation.
            GameMap.Instance.AddScreenMessage("NPCDialog|" + a_string + "|" + a_avatar + "|" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
        }
        public static void AvatarHelp(string a_string)
        {
            GameMap.Instance.AvatarHelp = a_string;
        }
        /// <summary>
        /// Makes each named object both enabled and visible; the collection checks call this when
        /// they succeed.
        /// </summary>
        public static void EnableItemsToCollected(string[] a_subjList)
        {
            foreach (string name in a_subjList)
            {
                HOCollected obj = Entities.Instance.GetByName(name) as HOCollected;
                if (obj != null)
                {
                    obj.Enabled = true;
                    obj.Visible = true;
                }
            }
        }
        /// <summary>
        /// Эта функция проверяет, все ли объекты, из списка, в наклонности найдены
        /// игроком.
        /// В случае положительного ответа метод возвращает true.
        /// </summary>
        public static bool IsAllItemsCollected(string[] a_objList, string[] a_subjList)
        {
            int counter = 0;
            int current = 0;
            foreach (string name in a_objList)
            {
                counter++;
                HOCollected obj = Entities.Instance.GetByName(name) as HOCollected;
                if (obj != null)
                {
                    if (obj.Collected)
                    {
                        current++;
                    }
                }

            }
            if (counter == current)
            {
                EnableItemsToCollected(a_subjList);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns only the number of listed names that resolve and are collected; unresolved names
        /// count as uncollected.
        /// </summary>
        public static int CollectedItemsCount(string[] a_objList)
        {
            //подсчитать количество собраных преметов
            int counter = 0;
            int current = 0;
            foreach (string name in a_objList)
            {
                counter++;
                HOCollected obj = Entities.Instance.GetByName(name) as HOCollected;
                if (obj != null)
                {
                    if (obj.Collected)
                    {
                        current++;
                    }
                }

            }
            return current;
            
        }

        /// <summary>
        /// The object and its 'Question_' marker are looked up independently, so either may exist
        /// without the other; ObjectDisable reverses both changes.
        /// </summary>
        public static void ObjectEnable(string a_objectName)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Enabled = true;
            }
            HOCollected obj1 =
                Entities.Instance.GetByName("Question_" + a_objectName) as HOCollected;
            if (obj1 != null)
            {
                obj1.Visible = true;
            }
        }
        public static void ObjectsEnable(string[] a_subjList)
        {
            foreach (string name in a_subjList)
            {
                ObjectEnable(name);
            }
        }
        public static void ObjectsCollected(string[] a_subjList)
        {
            foreach (string name in a_subjList)
            {
                ObjectCollected(name);
            }
        }

        public static void ObjectDisable(string a_objectName)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Enabled = false;
            }
            HOCollected obj1 =
                Entities.Instance.GetByName("Question_" + a_objectName) as HOCollected;
            if (obj1 != null)
            {
                obj1.Visible = false;
            }
        }
        public static void ObjectsDisable(string[] a_subjList)
        {
            foreach (string name in a_subjList)
            {
                ObjectDisable(name);
            }
        }
        public static void ObjectShow(string a_objectName)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Visible = true;
            }
        }
        public static void ObjectHide(string a_objectName)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Visible = false;
            }
        }
        /// <summary>
        /// Sets the Collected flag directly, which is the flag the counting helpers read.
        /// </summary>
        public static void ObjectCollected(string a_objectName)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Collected = true;
            }
        }
        /// <summary>
        /// Sets the movement type and then calls AddTimer; ObjectSetMoveOnPath below performs the
        /// same two steps.
        /// </summary>
        public static void ObjectMoveOnPath(string a_objectName, MoveTypes a_type)
        {
            HOCollected a_collected = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (a_collected != null)
            {
                a_collected.MoveOnPath = a_type;
                a_collected.AddTimer();
            }
        }
        public static void ObjectSetPos(string a_objectName, Vec3 a_pos)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Position = a_pos;
            }
        }
        /// <summary>
        /// Matches attached meshes by exact alias and hides every match, not just the first;
        /// ObjectShowMesh does the reverse.
        /// </summary>
        public static void ObjectHideMesh(string a_objectName, string a_meshName)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
                {
                    MapObjectAttachedMesh attMesh = attObj as MapObjectAttachedMesh;

                    if (attMesh != null && attObj.Alias == a_meshName)
                    {
                        attMesh.Visible = false;
                    }
                }
            }
        }
        public static void ObjectShowMesh(string a_objectName, string a_meshName)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
                {
                    MapObjectAttachedMesh attMesh = attObj as MapObjectAttachedMesh;

                    if (attMesh != null && attObj.Alias == a_meshName)
                    {
                        attMesh.Visible = true;
                    }
                }
            }
        }
        /// <summary>
        /// No randomness is used: this matches aliases containing a_meshName, reveals the first
        /// hidden one in AttachedObjects order, then stops. Example: with 'coin1' visible and
        /// 'coin2', 'coin3' hidden, a_meshName 'coin' shows coin2. Once all matches are visible, a
        /// call does nothing.
        /// </summary>
        public static void ObjectShowRandomMesh(string a_objectName, string a_meshName)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
                {
                    MapObjectAttachedMesh attMesh = attObj as MapObjectAttachedMesh;

                    if (attMesh != null && attObj.Alias.IndexOf(a_meshName) > -1 && !attObj.Visible)
                    {
                        attObj.Visible = true;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same exact-alias matching as the mesh helpers, applied only to attached particle
        /// objects.
        /// </summary>
        public static void ObjectShowParticles(string a_objectName, string a_partName)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
                {
                    MapObjectAttachedParticle attPart = attObj as MapObjectAttachedParticle;

                    if (attPart != null && attObj.Alias == a_partName)
                    {
                        attObj.Visible = true;
                    }
                }
            }
        }
        public static void ObjectHideParticles(string a_objectName, string a_partName)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
                {
                    MapObjectAttachedParticle attPart = attObj as MapObjectAttachedParticle;

                    if (attPart != null && attObj.Alias == a_partName)
                    {
                        attObj.Visible = false;
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the material on every sub-object of each attached mesh whose alias matches
        /// exactly; a mesh without a MeshObject is skipped.
        /// </summary>
        public static void ObjectMeshChangeMaterial(string a_objectName, string a_meshName, string a_matName)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                foreach (MapObjectAttachedObject attObj in obj.AttachedObjects)
                {
                    MapObjectAttachedMesh attMesh = attObj as MapObjectAttachedMesh;

                    if (attMesh != null && attObj.Alias == a_meshName)
                    {
                        MeshObject meshObj = attMesh.MeshObject;
                        if (meshObj != null)
                        {
                            foreach (MeshObject.SubObject subObj in meshObj.SubObjects)
                            {
                                subObj.MaterialName = a_matName;
                            }
                        }
                    }
                }
            }
        }
        public static void ObjectSetStatus(string a_objectName, int a_status)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Status = a_status;
            }
        }
        /// <summary>
        /// Returns -1 when the name does not resolve to an HOCollected.
        /// </summary>
        public static int ObjectGetStatus(string a_objectName)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                return obj.Status;
            }
            return -1;
        }
        /// <summary>
        /// Adds a_status as a delta and returns the new status, so 2 plus 1 returns 3; -1 again
        /// signals a missing object.
        /// </summary>
        public static int ObjectChangeStatus(string a_objectName, int a_status)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Status += a_status;
                return obj.Status;
            }
            return -1;
        }
        public static void ObjectSetMoveOnPath(string a_objectName, MoveTypes a_move)
        {
            HOCollected obj =
                Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.MoveOnPath = a_move;
                obj.AddTimer();
            }
        }
        /// <summary>
        /// Runs a_command as an engine console string; the scripts use it to start NinjasPuzzle and
        /// GirlPuzzle.
        /// </summary>
        public static void Exec(string a_command)
        {
            EngineConsole.Instance.ExecuteString(a_command);
        }
        #endregion

        #region  Easy Mode Functions

        public struct PanelInfo
        {
            public string name;
            public int count;
            public bool active;
        }
        /// <summary>
        /// Easy-mode version of the count note, where the target is half the resolved objects
        /// rounded up. Example: 15 resolved with 3 collected gives a target of 8 and the note '5 x
        /// &lt;text&gt;'. Once 8 or more are collected, objCurrent is pinned to the target and the
        /// note is struck out.
        /// </summary>
        public static void AddSmallNoteEasyMode(string a_key, string a_value, string[] a_strings)
        {
            int objCount = 0;
            int objCurrent = 0;
            foreach (string objName in a_strings)
            {
                HOCollected obj = Entities.Instance.GetByName(objName) as HOCollected;
                if (obj != null)
                {
                    objCount++;
                    if (obj.Collected)
                    {
                        objCurrent++;
                    }
                }
            }
            // Halving after counting means unresolved names lower this target, whereas
            // IsAllItemsCollectedEasyMode halves the full list length.
            objCount = (int)Math.Ceiling(objCount / 2.0f);
            int objRest = objCount - objCurrent;
            if (objRest < 1)
            {
                objRest = 1;
                objCurrent = objCount;
            }
            if (objCurrent == objCount)
            {
                GameMap.Instance.StrikeoutNote(a_key);
                return;
            }
            AddSmallBlackNote(a_key, a_value, objRest);
        }
        /// <summary>
        /// Succeeds when the collected count reaches half the list, rounded up, counting
        /// unresolved names too.
        /// </summary>
        public static bool IsAllItemsCollectedEasyMode(string[] a_objList, string[] a_subjList)
        {
            int counter = 0;
            int current = 0;
            foreach (string name in a_objList)
            {
                counter++;
                HOCollected obj = Entities.Instance.GetByName(name) as HOCollected;
                if (obj != null)
                {
                    if (obj.Collected)
                    {
                        current++;
                    }
                }

            }
            // Rounded-up half: 15 names give 8, 2 give 1, 1 gives 1, and an empty list gives 0,
            // which passes immediately.
            counter = (int)Math.Ceiling(counter / 2.0f);
            if (current >= counter)
            {
                // Once the target is met, every resolved object in the list is disabled whether
                // collected or not; only then is a_subjList enabled and shown.
                foreach (string name in a_objList)
                {
                    HOCollected obj = Entities.Instance.GetByName(name) as HOCollected;
                    if (obj != null)
                    {
                        obj.Enabled = false;
                    }
                }
                EnableItemsToCollected(a_subjList);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Calls ObjectCollected on every resolved object whose Collected flag is still false. When
        /// doStepProgress is set, it steps progress once per such object.
        /// </summary>
        public static void CollectRestObjects(string[] a_objList, bool doStepProgress)
        {
            foreach (string name in a_objList)
            {
                HOCollected obj = Entities.Instance.GetByName(name) as HOCollected;
                if (obj != null && obj.Collected == false)
                {
                    obj.ObjectCollected();
                    if (doStepProgress)
                    {
                        StepProgress();
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Sizes and colours the note helpers pass to GameMap.AddNote; as public static fields,
        /// changing them affects every later note.
        /// </summary>
        public static float SmallSize = 0.018f;
        public static float MiddleSize = 0.022f;
        public static float BigSize = 0.026f;
        public static ColorValue Blue = new ColorValue(0.030f, 0.000f, 1.000f);
        public static ColorValue Brown = new ColorValue(0.620f, 0.000f, 0.000f);
        public static ColorValue Black = new ColorValue(0.000f, 0.000f, 0.000f);
    }
}
