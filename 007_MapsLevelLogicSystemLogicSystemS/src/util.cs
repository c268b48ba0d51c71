/*
 * Static helpers that level scripts call to drive the map. They add notes through GameMap.AddNote,
 * and they drive the progress bar and dialogs through screen messages. Per-object changes work by
 * looking up an HOCollected by name. Every object helper skips names that do not resolve to an
 * HOCollected, so a misspelt name raises no error. Collection checks come in pairs: AddSmallNote
 * with IsAllItemsCollected for normal mode, and the EasyMode counterparts that need only half the
 * set. Scripts mark the clicked object collected, call the note helper, then the check.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.SoundSystem;
using Engine.FileSystem;
using Engine.UISystem;
using Engine.MapSystem;

using GameCommon;
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
    public static class util
    {
        public struct PanelInfo
        {
            public string name;
            public Int32 count;
            public Boolean active;
        }

        //----------------------------------------------------------------------------
        public static float SmallSize = 0.018f;
        /// <summary>
        /// These sizes are the text heights passed to GameMap.AddNote: big notes are black, middle
        /// notes blue, and small notes brown, or black when they carry a count.
        /// </summary>
        public static float MiddleSize = 0.022f;
        public static float BigSize = 0.026f;

        public static ColorValue Blue = new ColorValue(0.03f, 0.0f, 1f);
        public static ColorValue Brown = new ColorValue(0.62f, 0.0f, 0.0f);
        public static ColorValue Black = new ColorValue(0f, 0f, 0f);
        //----------------------------------------------------------------------------
        /// -----------------
        ///     Notes 
        /// -----------------
        public static void AddBigNote(string a_key, string a_value)
        {
            // The note text is the translation of a_value from the section named after the current
            // map. a_key identifies the note, so later strike-out or removal calls can target it.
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
            // Counted notes read as "3 x <translated text>". The count is put in front unchanged,
            // so 0 or negative values print as they are.
            GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown);
        }

        public static void AddSmallBlackNote(string a_key, string a_value, int a_count)
        {
            GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Black);
        }

        public static void AddSmallNote(string a_key, string a_value, string[] a_strings)
        {
            // Counts only names that resolve to an HOCollected. If every resolved object is
            // collected, including the case where none resolve, the note is struck out. Otherwise
            // it is rewritten in black with the remainder, e.g. 7 found and 3 collected gives "4 x
            // ...".
            int objCount = 0;
            int objContains = 0;

            foreach (string st in a_strings)
            {
                var hoc = Entities.Instance.GetByName(st) as HOCollected;
                if(hoc != null)
                {
                    objCount++;
                    if (hoc.Collected)
                        objContains++;
                }
            }
            if (objContains == objCount)
                GameMap.Instance.StrikeoutNote(a_key);
            else
                AddSmallBlackNote(a_key, a_value, (objCount - objContains));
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

        public static void StepProgress()
        {
            // The counter is clamped so surplus steps never push it past ProgressTotal.
            GameMap.Instance.ProgressCurrent += 1;
            if (GameMap.Instance.ProgressCurrent > GameMap.Instance.ProgressTotal)
                GameMap.Instance.ProgressCurrent = GameMap.Instance.ProgressTotal;

            // The fraction is scaled to 0..86 and truncated, so 3 of 10 gives 25.8 and sends
            // "Progress:25", and a full bar sends "Progress:86".
            float sp = (float)GameMap.Instance.ProgressCurrent / (float)GameMap.Instance.ProgressTotal;
            sp *= 86f;
            int ip = (int)sp; 
            string cmd = "Progress:" + ip.ToString();

            GameMap.Instance.AddScreenMessage(cmd);
        }
        //----------------------------------------------------------------------------

        /// -----------------
        ///     Message
        /// -----------------
        public static void Say(string a_string)
        {
            // The window is opened before the Name and Message lines are queued. The name line
            // carries the untranslated key, and the body comes from the section named after the
            // map plus "Messages".
            GameMap.Instance.AddScreenMessage("SetDisabledAvatar:Standart");
            GameMap.Instance.ShowWindow("DialogBig");
            GameMap.Instance.AddScreenMessage("Name:" + a_string);
            GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));            
        }

        public static void Say(string a_avatar, string a_string)
        {
            // Same as the overload above, but with a chosen disabled avatar instead of Standart.
            GameMap.Instance.AddScreenMessage("SetDisabledAvatar:" + a_avatar);
            GameMap.Instance.ShowWindow("DialogBig");
            GameMap.Instance.AddScreenMessage("Name:" + a_string);
            GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));            
        }

        public static void SayNPC(string a_avatar, string a_string)
        {
            // Sends everything in one pipe-separated message: NPCDialog, key, avatar, translated
            // text.
            GameMap.Instance.AddScreenMessage("NPCDialog|" + a_string + "|" + a_avatar + "|" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));            
        }
        //----------------------------------------------------------------------------    

        /// -----------------
        ///     Avatar Help
        /// -----------------
        public static void AvatarHelp(string a_string)
        {
            // Only stores the key; whatever reads GameMap.AvatarHelp decides what to show.
            GameMap.Instance.AvatarHelp = a_string;
        }

        //----------------------------------------------------------------------------
        /// --------------------------
        ///     Collected Items
        /// --------------------------

        public static void EnableItemsToCollected(string[] a_subjList)
        {
            // Both enables and shows each reward object, so hidden items become clickable in one
            // step; unknown names are skipped.
            foreach (string st in a_subjList)
            {
                var hoc = Entities.Instance.GetByName(st) as HOCollected;
                if (hoc != null)
                {
                    hoc.Enabled = true;
                    hoc.Visible = true;
                }
            }
        }

        public static bool IsAllItemsCollected(string[] a_objList, string[] a_subjList)
        {
            // Unlike the note helper, every name counts toward the total, even one that does not
            // resolve, and such a name keeps this false. An empty list gives 0 == 0 and returns
            // true. Each true result enables a_subjList again.
            Int32 objCount = 0;
            Int32 objContains = 0;

            foreach (string st in a_objList)
            {
                objCount++;
                var hoc = Entities.Instance.GetByName(st) as HOCollected;
                if (hoc != null && hoc.Collected)
                    objContains++;
            }

            if (objCount == objContains)
            {
                EnableItemsToCollected(a_subjList);
                return true;
            }

            return false;
        }

        public static Int32 CollectedItemsCount(string[] a_objList)
        {
            // Returns how many names resolve to a collected HOCollected, not the length of the
            // list.
            Int32 objCount = 0;
            Int32 objContains = 0;

            foreach (string st in a_objList)
            {
                objCount++;
                var hoc = Entities.Instance.GetByName(st) as HOCollected;
                if (hoc != null && hoc.Collected)
                    objContains++;
            }

            return objContains;
        }

        //----------------------------------------------------------------------------
        /// -------------------
        ///     Object API
        /// -------------------
        public static void ObjectEnable(string a_objectName)
        {
            // Enables the object and shows its companion named "Question_" plus the same name. The
            // object's own Visible flag is not touched.
            var hoc = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (hoc != null)
                hoc.Enabled = true;

            var ho = Entities.Instance.GetByName("Question_" + a_objectName) as HOCollected;
            if (ho != null)
                ho.Visible = true;                
        }

        public static void ObjectsEnable(string[] a_subjList)
        {
            foreach (string st in a_subjList)
            {
                ObjectEnable(st);
            }
        }

        public static void ObjectDisable(string a_objectName)
        {
            // Mirror of ObjectEnable: disables the object and hides its Question_ companion, and
            // either of them may be absent.
            var hoc = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (hoc != null)
                hoc.Enabled = false;

            var ho = Entities.Instance.GetByName("Question_" + a_objectName) as HOCollected;
            if (ho != null)
                ho.Visible = false;
        }

        public static void ObjectsDisable(string[] a_subjList)
        {
            foreach (string st in a_subjList)
            {
                ObjectDisable(st);
            }            
        }

        public static void ObjectShow(string a_objectName)
        {
            // Changes visibility only; Enabled stays as it was, unlike ObjectEnable and
            // ObjectDisable.
            var ho = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (ho != null)
                ho.Visible = true;
        }

        public static void ObjectHide(string a_objectName)
        {
            var ho = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (ho != null)
                ho.Visible = false;
        }

        public static void ObjectsHide(string[] a_subjList)
        {
            foreach (string st in a_subjList)
            {
                ObjectHide(st);
            }
        }

        public static void ObjectCollected(string a_objectName)
        {
            // Sets the Collected flag directly. Unlike the HOCollected.ObjectCollected() call made
            // by CollectRestObjects, no progress step is taken here.
            var hoc = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (hoc != null)
                hoc.Collected = true;                        
        }

        public static void ObjectMoveOnPath(string a_objectName, MoveTypes a_type)
        {
            var hoc = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (hoc != null)
            {
                // The path mode is set before AddTimer is called, the same order
                // ObjectSetMoveOnPath uses.
                hoc.MoveOnPath = a_type;
                hoc.AddTimer();
            }
        }

        public static void ObjectSetPos(string a_objectName, Vec3 a_pos)
        {
            // Moves the object to an absolute position; no path or timer is involved.
            var hoc = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (hoc != null)
                hoc.Position = a_pos;                        
        }

        public static void ObjectHideMesh(string a_objectName, string a_meshName)
        {
            var ho = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if(ho != null)
            {
                // Hides every attached mesh whose Alias matches exactly; other attachment types
                // are skipped by the as-cast.
                foreach (MapObjectAttachedObject mo in ho.AttachedObjects)
                {
                    var moam = mo as MapObjectAttachedMesh;
                    if (moam != null && moam.Alias == a_meshName)
                        moam.Visible = false;
                }
            }        
        }

        public static void ObjectShowMesh(string a_objectName, string a_meshName)
        {
            var ho = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (ho != null)
            {
                foreach (MapObjectAttachedObject mo in ho.AttachedObjects)
                {
                    var moam = mo as MapObjectAttachedMesh;
                    if (moam != null && moam.Alias == a_meshName)
                        moam.Visible = true;
                }
            }
        }

        public static void ObjectShowRandomMesh(string a_objectName, string a_meshName)
        {
            var ho = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (ho != null)
            {
                foreach (MapObjectAttachedObject mo in ho.AttachedObjects)
                {
                    var moam = mo as MapObjectAttachedMesh;
                    // Shows only the first attached mesh, in AttachedObjects order, whose Alias
                    // contains a_meshName and that is currently hidden, then stops. For example,
                    // aliases a1, a2 and a3 with a1 shown and a_meshName "a" reveals a2. Once all
                    // matching meshes are visible, further calls do nothing.
                    if (moam != null && moam.Alias.IndexOf(a_meshName) > -1 && !moam.Visible == true)
                    {
                        moam.Visible = true;
                        break;
                    }
                }
            }
        }

        public static void ObjectShowParticles(string a_objectName, string a_partName)
        {
            var ho = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (ho != null)
            {
                foreach(MapObjectAttachedObject mo in ho.AttachedObjects)
                {
                    var moap = mo as MapObjectAttachedParticle;
                    // Uses an exact Alias match as with meshes, and every matching particle
                    // attachment is shown.
                    if(moap != null && moap.Alias == a_partName)
                        moap.Visible = true;
                }
            }
        }

        public static void ObjectHideParticles(string a_objectName, string a_partName)
        {
            var ho = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (ho != null)
            {
                foreach (MapObjectAttachedObject mo in ho.AttachedObjects)
                {
                    var moap = mo as MapObjectAttachedParticle;
                    if (moap != null && moap.Alias == a_partName)
                        moap.Visible = false;
                }
            }
        }

        public static void ObjectMeshChangeMaterial(string a_objectName, string a_meshName, string a_matName)
        {
            var ho = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (ho != null)
            {
                foreach (MapObjectAttachedObject mo in ho.AttachedObjects)
                {
                    var moam = mo as MapObjectAttachedMesh;
                    if (moam != null && moam.Alias == a_meshName)
                    {
                        // Every sub-object of the matching mesh gets the same material; a mesh
                        // without a MeshObject is skipped.
                        MeshObject mesh = moam.MeshObject;
                        if (mesh != null)
                            foreach (MeshObject.SubObject subObject in mesh.SubObjects)
                                subObject.MaterialName = a_matName;
                    }
                }
            }
        }

        public static void ObjectSetStatus(string a_objectName, int a_status)
        {
            var hoc = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (hoc != null)
                hoc.Status = a_status;
        }

        public static int ObjectGetStatus(string a_objectName)
        {
            var hoc = Entities.Instance.GetByName(a_objectName) as HOCollected;
            // -1 means the name did not resolve, which a caller cannot tell apart from a real
            // status of -1.
            if (hoc != null)
                return hoc.Status;
            return -1;
        }

        public static int ObjectChangeStatus(string a_objectName, int a_status)
        {
            var hoc = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (hoc != null)
            {
                // a_status is a delta, not a new value: status 2 with a_status 3 becomes 5 and
                // returns 5, and a negative delta counts down.
                hoc.Status += a_status;
                return hoc.Status;
            }
            return -1;
        }

        public static void ObjectSetMoveOnPath(string a_objectName, MoveTypes a_move)
        {
            var hoc = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if(hoc != null)
            {
                hoc.MoveOnPath = a_move;
                hoc.AddTimer();
            }
        }

        public static void ObjectSetAnimation(string a_objectName, string a_aniName)
        {
            var hoc = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if(hoc != null)
            {
                hoc.AddTimer();
                hoc.SetAnimation(a_aniName);
            }
        }
        //----------------------------------------------------------------------------
        public static void Exec(string a_command)
        {
            // Passes the text to the engine console as if it were typed there.
            EngineConsole.Instance.ExecuteString(a_command);
        }

        public static void AddSmallNoteEasyMode(string a_key, string a_value, string[] a_strings)
        {
            int objCount = 0;
            int objContains = 0;

            foreach (string st in a_strings)
            {
                var hoc = Entities.Instance.GetByName(st) as HOCollected;
                if (hoc != null)
                {
                    objCount++;
                    if (hoc.Collected)
                        objContains++;
                }
            }

            // The target is half the resolved objects rounded up, e.g. 10 gives 5 and 7 gives 4.
            // With 5 needed and 2 collected, the note reads "3 x ...".
            objCount = (int)Math.Ceiling((double)objCount / 2F);

            int diff = (objCount - objContains);
            
            // Collecting beyond the target makes diff negative. Clamping sets objContains to the
            // target, so the note is struck out rather than shown with a negative count. No
            // resolved objects gives a target of 0 and a struck-out note.
            if (diff < 1)
            {
                diff = 1;
                objContains = objCount;
            }

            if (objContains == objCount)
                GameMap.Instance.StrikeoutNote(a_key);
            else
                AddSmallBlackNote(a_key, a_value, diff);            
        }

        /// <summary>
        /// Easy mode succeeds when the collected count reaches half the list rounded up
        /// (e.g. 5 of 10, 4 of 7). It then disables every listed item so no more can be clicked,
        /// and enables the rewards.
        /// </summary>
        public static bool IsAllItemsCollectedEasyMode(string[] a_objList, string[] a_subjList)
        {
            // The total counts every name, resolved or not, while AddSmallNoteEasyMode halves only
            // resolved ones, so the two targets differ when a name is missing.
            Int32 objCount = 0;
            Int32 objContains = 0;

            foreach (string st in a_objList)
            {
                objCount++;
                var hoc = Entities.Instance.GetByName(st) as HOCollected;
                if (hoc != null && hoc.Collected)
                    objContains++;
            }

            objCount = (Int32)Math.Ceiling((double)objCount / 2F);

            if (objContains >= objCount)
            {
                // Listed items are disabled before the rewards are enabled. The callers then use
                // CollectRestObjects to mark the leftovers collected.
                foreach (string st in a_objList)
                {
                    var hoc = Entities.Instance.GetByName(st) as HOCollected;
                    if (hoc != null)
                        hoc.Enabled = false;
                }
                EnableItemsToCollected(a_subjList);
                return true;
            }

            return false;
        }

        public static void CollectRestObjects(string[] a_objList, bool doStepProgress)
        {
            // Calls ObjectCollected() on each resolved item not yet collected. With
            // doStepProgress, it takes one StepProgress per such item, so the bar also moves for
            // items the player never clicked; e.g. 4 of 7 clicked gives three extra steps.
            foreach (string st in a_objList)
            {
                var hoc = Entities.Instance.GetByName(st) as HOCollected;
                if (hoc != null && hoc.Collected == false)
                {
                    hoc.ObjectCollected();
                    if (doStepProgress)
                        util.StepProgress();                    
                }
            }
        }
    }
}
