/*
 * Gives level scripts one static entry point to the map's hidden-object entities, the note list
 * and on-screen windows, plus a logic object that turns a map object toward a point. Most helpers
 * look up an HOCollected entity by name through Entities.Instance.GetByName and silently do
 * nothing when no such entity exists. Note helpers translate text against the map's name before
 * handing it to GameMap, while dialog helpers send prefixed command strings through
 * AddScreenMessage. Collection checks count Collected flags over name lists, and the easy-mode
 * variants lower the target to half the list, rounded up. The camera class hooks its owner's
 * Render event and re-aims the owner every frame.
 */
using System;

using Engine;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.PhysicsSystem;

using GameCommon;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public static class GameUtil
    {
        public struct PanelInfo
        {
            public string name;
            public int count;
            public bool active;
        }

        /// <summary>
        /// Text sizes passed as the size argument of GameMap.AddNote: 18/1000 = 0.018, 22/1000 =
        /// 0.022 and 26/1000 = 0.026; these are static fields, not constants, so a script that
        /// assigns them changes every later note.
        /// </summary>
        public static float SmallSize = (18.0f)/1000.0f;
        public static float MiddleSize = (22.0f) / 1000.0f;
        public static float BigSize = (26.0f)/1000.0f;
        /// <summary>
        /// Each note size is paired with one of these colours: big notes use Black, middle notes
        /// Blue, small notes Brown, and counted notes still outstanding use Black.
        /// </summary>
        public static ColorValue Blue = new ColorValue(0.03f, 0f, 1f);
        public static ColorValue Brown = new ColorValue(0.62f, 0f, 0f);
        public static ColorValue Black = new ColorValue(0f, 0f, 0f);


        public static void AddBigNote(string a_key, string a_value)
        {
            // The key identifies the note for later strikeout or removal; only the value is
            // translated, looked up in the table named after the current map.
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

        public static void AddSmallNote(string a_key, string a_value,  int a_count)
        {
            // The count goes before the translated text, so a count of 3 gives "3 x " followed by
            // the translation.
            GameMap.Instance.AddNote(a_key, a_count.ToString()+" x "+LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown);
        }

        public static void AddSmallBlackNote(string a_key, string a_value, int a_count)
        {
            GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Black);
        }
       

        /// <summary>
        /// Only names that resolve to an HOCollected entity are counted, so missing names neither
        /// block nor add to the total.
        /// </summary>
        public static void AddSmallNote(string a_key, string a_value, string[] a_strings )
        {
            int count = 0;
            int count_ok = 0; 
            HOCollected c;
            foreach (string str in a_strings)
            {
                c = Entities.Instance.GetByName(str) as HOCollected;
                if (c != null)
                {
                    count++;
                    if (c.Collected)
                    {
                        count_ok++;
                    }
                
                }

            }
            // When every found entity is collected the note is struck out; this also happens when
            // no listed name resolves, since 0 equals 0.
            if (count_ok == count)
            {
                GameMap.Instance.StrikeoutNote(a_key);
            }
            else
            {
                // Otherwise the note is rewritten in black with the number still missing, e.g. 5
                // found and 2 collected shows "3 x ...".
                AddSmallBlackNote(a_key, a_value, (count - count_ok));
            }
        }

        public static void StrikeoutNote(string a_key)
        {
            GameMap.Instance.StrikeoutNote(a_key);
        }

        public static void RemoveNote( string a_key)
        {
            GameMap.Instance.RemoveNote(a_key);
        }

        /// <summary>
        /// The plural forms pass the key to GameMap's StrikeoutNotes and RemoveNotes, which act
        /// under their own rules rather than on the single note that StrikeoutNote and RemoveNote
        /// use.
        /// </summary>
        public static void StrikeoutNotes(string a_key)
        {
            GameMap.Instance.StrikeoutNotes(a_key);
        }

        public static void RemoveNotes( string a_key)
        {
            GameMap.Instance.RemoveNotes(a_key);
        }

      

        /// <summary>
        /// Advances the map's progress by one step, capped at ProgressTotal, and reports it as a
        /// screen message the UI reads by its "Progress:" prefix.
        /// </summary>
        public static void StepProgress()
        {
            GameMap.Instance.ProgressCurrent += 1;
            if (GameMap.Instance.ProgressCurrent > GameMap.Instance.ProgressTotal)
            {
                GameMap.Instance.ProgressCurrent = GameMap.Instance.ProgressTotal;
            }


            // The ratio is scaled to 86 and truncated, e.g. 3 of 10 gives 0.3 * 86 = 25.8, sent as
            // "Progress:25"; a full bar therefore reports 86.
            float progress_ = (float)GameMap.Instance.ProgressCurrent / (float)GameMap.Instance.ProgressTotal;
            progress_ *= 86f;
            int res_ = (int)(progress_);

            String str_progr = "Progress:" + res_ ;

            GameMap.Instance.AddScreenMessage( str_progr);
        }

        #region NPC Window
        /// <summary>
        /// Opens the large dialog with the standard avatar. The same string is sent as the "Name:"
        /// value and used as the key into the map's "Messages" translation table for the message
        /// text.
        /// </summary>
        public static void Say(String a_string)
        {
            // The avatar command is sent before ShowWindow and the name and message after it, so
            // the window receives them in that order.
            GameMap.Instance.AddScreenMessage("SetDisabledAvatar:Standart");
            GameMap.Instance.ShowWindow("DialogBig");
            GameMap.Instance.AddScreenMessage("Name:" + a_string);
            GameMap.Instance.AddScreenMessage("Message:" +
                LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string) );
        }

        public static void Say(String a_avatar, String a_string)
        {
            GameMap.Instance.AddScreenMessage("SetDisabledAvatar:" + a_avatar);
            GameMap.Instance.ShowWindow("DialogBig");
            GameMap.Instance.AddScreenMessage("Name:" + a_string);
            GameMap.Instance.AddScreenMessage("Message:" +
                LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
        }


        public static void SayNPC(String a_avatar, String a_string)
        {
            // Sends one pipe-separated message of the form NPCDialog|key|avatar|translated text
            // instead of opening a window; the fields are joined as they are, so a pipe inside any
            // of them shifts the fields that follow.
            GameMap.Instance.AddScreenMessage("NPCDialog|" + a_string + "|" + a_avatar + "|"
                + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
        }

        public static void AvatarHelp(String a_string)
        {
            GameMap.Instance.AvatarHelp = a_string;
        }
        #endregion
        #region Custom

        /// <summary>
        /// Makes each listed entity both enabled and visible; names that do not resolve are
        /// skipped.
        /// </summary>
        public static void EnableItemsToCollected(String[] a_subjList)
        {
            HOCollected c;
            foreach (string str in a_subjList)
            {
                c = Entities.Instance.GetByName(str) as HOCollected;
                if ( c != null )
                {
                    c.Enabled = true;
                    c.Visible = true;
                }

            }        
        }



        /// <summary>
        /// Every listed name counts toward the total even when no entity has that name, so a
        /// missing name keeps the result false; on success the subject list is enabled as a side
        /// effect.
        /// </summary>
        public static bool IsAllItemsCollected(String[] a_objList, String[] a_subjList)
        {
            int count = 0;
            int count_ok = 0;
            HOCollected c;
            foreach (string str in a_objList)
            {
                
                    count++;
                    c = Entities.Instance.GetByName(str) as HOCollected;
                    if (c != null)
                    {
                        if (c.Collected)
                        {
                            count_ok++;
                            
                        }
                    }
            }
           
            // An empty object list passes at once (0 == 0) and still enables the subject list.
            if (count == count_ok)
            {
                EnableItemsToCollected(a_subjList);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns only the number collected; names without an entity are counted in the loop but
        /// that total is never returned.
        /// </summary>
        public static int CollectedItemsCount(String[] a_objList)
        {
            int count = 0;
            int count_ok = 0;
            HOCollected c;
            foreach (string str in a_objList)
            {

                count++;
                c = Entities.Instance.GetByName(str) as HOCollected;
                if (c != null)
                {
                    if (c.Collected)
                    {
                        count_ok++;

                    }
                }
            }
            
            return count_ok;
        }

        #endregion

        #region LuaSupportEmu

        /// <summary>
        /// Enables the named entity without changing its visibility, and makes visible the
        /// companion entity named "Question_" plus the same name; either may be absent.
        /// </summary>
        public static void ObjectEnable(String a_objectName)
        {

            HOCollected strv = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (strv != null)
            {
                strv.Enabled = true;
            }

            // The companion is only shown, not enabled, and ObjectDisable reverses both steps the
            // same way.
            HOCollected oth = Entities.Instance.GetByName("Question_" + a_objectName) as HOCollected;
            if (oth != null)
            {
                oth.Visible = true;
            }
        }

        public static void ObjectsEnable(String[] a_subjList)
        {
            foreach (string str in a_subjList)
            {
                ObjectEnable( str);
            }
        }

        public static void ObjectDisable(String a_objectName)
        {



            HOCollected strv = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (strv != null)
            {
                strv.Enabled = false;
            }

            HOCollected oth = Entities.Instance.GetByName("Question_" + a_objectName) as HOCollected;
            if (oth != null)
            {
                oth.Visible = false;
            }
        }

        public static void ObjectsDisable(String[] a_subjList)
        {
            foreach (string str in a_subjList)
            {
                ObjectDisable(str);
            }
        }

        public static void ObjectShow(String a_objectName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                c.Visible = true;
            }
        }

        public static void ObjectHide(String a_objectName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                c.Visible = false;
            }
        }

        /// <summary>
        /// Calls Die on the entity; later lookups by this name may then find nothing, in which case
        /// the other helpers do nothing.
        /// </summary>
        public static void ObjectDie(String a_objectName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                c.Die();
            }
        }

        /// <summary>
        /// Sets the Collected flag directly, unlike CollectRestObjects, which calls the entity's
        /// ObjectCollected method.
        /// </summary>
        public static void ObjectCollected(String a_objectName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                c.Collected = true ;
            }
        }

        /// <summary>
        /// Unlike ObjectSetMoveOnPath, this also calls AddTimer after setting the movement type.
        /// </summary>
        public static void ObjectMoveOnPath(String a_objectName, MoveTypes a_type)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                c.MoveOnPath = a_type;
                c.AddTimer();
            }
        }

        public static void ObjectSetPos(String a_objectName, Vec3 a_pos)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                c.Position = a_pos;
            }
        }

        /// <summary>
        /// Для отключения части меша, которая отображается отдельно(например полки)
        /// </summary>
        public static void ObjectHideMesh(String a_objectName, String a_meshName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                // Only attached meshes are checked, and every one whose alias matches exactly is
                // hidden, not just the first.
                foreach (MapObjectAttachedObject attObj in c.AttachedObjects)
                {
                    MapObjectAttachedMesh attMesh = attObj as MapObjectAttachedMesh;
                    if (attMesh != null)
                    {
                        if (attMesh.Alias == a_meshName)
                        {
                            attMesh.Visible = false;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Для включения отключенной ранее части меша, которая отображается отдельно(например полки)
        /// </summary>
        public static void ObjectShowMesh(String a_objectName, String a_meshName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                foreach (MapObjectAttachedObject attObj in c.AttachedObjects)
                {
                    MapObjectAttachedMesh attMesh = attObj as MapObjectAttachedMesh;
                    if (attMesh != null)
                    {
                        if (attMesh.Alias == a_meshName)
                        {
                            attMesh.Visible = true;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Hides attached map objects whose alias matches exactly; attached meshes and particles
        /// with that alias are left alone.
        /// </summary>
        public static void ObjectHideAttachedObject(String a_objectName, String a_attachedName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                foreach (MapObjectAttachedObject attObj in c.AttachedObjects)
                {
                    MapObjectAttachedMapObject attMapObj = attObj as MapObjectAttachedMapObject;
                    if (attMapObj != null)
                    {
                        if (attMapObj.Alias == a_attachedName)
                        {
                            attMapObj.Visible = false;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Shows the first hidden attached mesh, in AttachedObjects order, whose alias contains the
        /// given text, then stops. Repeated calls reveal one more each time until all matching
        /// meshes are visible, after which nothing changes.
        /// </summary>
        public static void ObjectShowRandomMesh(String a_objectName, String a_meshName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                foreach (MapObjectAttachedObject attObj in c.AttachedObjects)
                {
                    MapObjectAttachedMesh attMesh = attObj as MapObjectAttachedMesh;
                    if (attMesh != null)
                    {
                        // IndexOf is case-sensitive and matches anywhere in the alias, so "Book"
                        // matches both "Book1" and "RedBook".
                        if (attMesh.Alias.IndexOf(a_meshName) > -1)
                        {
                            if (!attMesh.Visible)
                            {
                                attMesh.Visible = true;
                                break;
                            }
                        }
                        
                    }
                }

            }
        }

        /// <summary>
        /// Only attached particle systems are considered; every one with an exactly matching alias
        /// is shown.
        /// </summary>
        public static void ObjectShowParticles(String a_objectName, String a_partName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                foreach (MapObjectAttachedObject attObj in c.AttachedObjects)
                {
                    MapObjectAttachedParticle attMesh = attObj as MapObjectAttachedParticle;
                    if (attMesh != null)
                    {
                        if (attMesh.Alias == a_partName)
                        {
                            attMesh.Visible = true;
                        
                        }

                    }
                }

            }
        }


        public static void ObjectHideParticles(String a_objectName, String a_partName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                foreach (MapObjectAttachedObject attObj in c.AttachedObjects)
                {
                    MapObjectAttachedParticle attMesh = attObj as MapObjectAttachedParticle;
                    if (attMesh != null)
                    {
                        if (attMesh.Alias == a_partName)
                        {
                            attMesh.Visible = false;

                        }

                    }
                }

            }
        }


        public static void ObjectMeshChangeMaterial(String a_objectName, String a_meshName, String a_matName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                foreach (MapObjectAttachedObject attObj in c.AttachedObjects)
                {
                    MapObjectAttachedMesh attMesh = attObj as MapObjectAttachedMesh;
                    if (attMesh != null)
                    {
                        if (attMesh.Alias == a_meshName)
                        {
                            // Every sub-object of the matched mesh gets the same material, and a
                            // mesh whose MeshObject is null is skipped.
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
        }

        public static void ObjectSetStatus(String a_objectName, int a_status)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                c.Status = a_status;
            }
        }

        /// <summary>
        /// Returns -1 when no entity has the name, so scripts that compare the result should keep
        /// -1 out of the real status values.
        /// </summary>
        public static int ObjectGetStatus(String a_objectName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                return c.Status; 
            }
            return -1 ;
        }

        /// <summary>
        /// Adds the argument to the current status and returns the new value, e.g. status 2 with -1
        /// gives 1; it returns -1 when no entity is found.
        /// </summary>
        public static int ObjectChangeStatus(String a_objectName, int a_status)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            { 
                c.Status = c.Status +  a_status;
                return c.Status;
            }
            return -1;
        }

        public static void ObjectSetMoveOnPath(String a_objectName, MoveTypes a_move)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                c.MoveOnPath = a_move;
            }
        }

        public static void ObjectsSetMoveOnPath(String[] a_objectNames, MoveTypes a_move)
        {
            foreach (string str in a_objectNames)
            {
                ObjectSetMoveOnPath(str, a_move);
            }
        }

      

        /// <summary>
        /// After renaming, later lookups must use the new name, and ObjectEnable and ObjectDisable
        /// then look for "Question_" plus the new name.
        /// </summary>
        public static void ObjectRename(String a_objectName, String a_objectNewName)
        {
            HOCollected c = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (c != null)
            {
                c.Name = a_objectNewName;
            }
        }

        #endregion

        #region Easy Mode

        /// <summary>
        /// Runs the string as an engine console command.
        /// </summary>
        public static void Exec(String a_command)
        {
            EngineConsole.Instance.ExecuteString(a_command);
        }


        /// <summary>
        /// Same note logic as the counted AddSmallNote, but the target is half the entities found,
        /// rounded up.
        /// </summary>
        public static void AddSmallNoteEasyMode(String a_key, String a_value, String[] a_strings)
        {
            int count = 0;
            int count_ok = 0;
            HOCollected c;
            foreach (string str in a_strings)
            {
                c = Entities.Instance.GetByName(str) as HOCollected;
                if (c != null)
                {
                    count++;
                    if (c.Collected)
                    {
                        count_ok++;
                    }

                }

            }
            // E.g. 5 found gives a target of 3; with 2 collected the note shows "1 x ...".
            count = (int) Math.Ceiling(count/2.0f) ;
            int count2 = count - count_ok;
            // When collected items reach or pass the target, the shortfall is clamped to 1 and
            // count_ok set equal to the target, which forces the strikeout branch; with none found
            // the target is 0 and the note is struck out.
            if (count2 < 1 )
            {
                count2 = 1;
                count_ok = count;
            }

            if (count_ok == count)
            {
                GameMap.Instance.StrikeoutNote(a_key);
            }
            else
            {
                AddSmallBlackNote(a_key, a_value, count2);
            }
        }

        public static bool IsAllItemsCollectedEasyMode(String[] a_objList, String[] a_subjList)
        {
            int count = 0;
            int count_ok = 0;
            HOCollected c;
            foreach (string str in a_objList)
            {

                count++;
                c = Entities.Instance.GetByName(str) as HOCollected;
                if (c != null)
                {
                    if (c.Collected)
                    {
                        count_ok++;

                    }
                }
            }
            // The target is half of all listed names, rounded up, and names with no entity still
            // count toward it. The check below also succeeds when more than the target are
            // already collected.
            count = (int) Math.Ceiling(count/2.0f);

            // On success every listed entity that resolves is disabled, collected or not, so the
            // ones left over can no longer be used; the subject list is then enabled.
            if (count_ok >= count)
            {
                foreach (string str in a_objList)
                {
                    c = Entities.Instance.GetByName(str) as HOCollected;
                    if (c != null)
                    {
                        c.Enabled = false;
                    }
                }


                EnableItemsToCollected(a_subjList);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Собирает все вещички, которые игрок не собрал. Если нужно - засчитывает пройденным.
        /// </summary>
        public static void CollectRestObjects(String[] a_objList, bool doStepProgress)
        {
            // Each still-uncollected entity goes through its own ObjectCollected method, and with
            // doStepProgress set each one advances progress by exactly one step; entities already
            // collected add no step.
            HOCollected c;
            foreach (string str in a_objList)
            {
                c = Entities.Instance.GetByName(str) as HOCollected;
                if (c != null)
                {
                    if (!c.Collected)
                    {
                        c.ObjectCollected();
                        if (doStepProgress)
                        {
                            StepProgress();
                        }
                        
                    }
                }
            }
        }



       


        #endregion

    }
}


namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    /// <summary>
    /// Attaches to a map object and, on each render of that object, turns it to face a point stored
    /// as text in the object's TextUserData.
    /// </summary>
    public class camera : Engine.EntitySystem.LogicSystem.LogicEntityObject
    {
        public camera(MapObject ownerEntity)
            : base(ownerEntity)
        {
            __ownerEntity = ownerEntity;
            // The delegate is kept only by the owner's Render event, so it lives as long as that
            // subscription; it forwards to Render only while a LogicSystemManager instance exists.
            ownerEntity.Render += new MapObject.RenderDelegate(
                delegate(MapObject __entity, Camera camera)
                {
                    if (LogicSystemManager.Instance != null )
                        Render(camera);
                }
            );
        }

        MapObject __ownerEntity;
        public MapObject Owner
        {
            get { return __ownerEntity; }
        }

        /// <summary>
        /// Runs once per rendered frame of the owner; with no TextUserData the owner's rotation is
        /// left unchanged.
        /// </summary>
        public void Render(Camera camera)
        {
            if (Owner.TextUserData != null)
            {
                // TextUserData is parsed as a Vec3 on every call, so its text must stay in the
                // form Vec3.Parse accepts.
                Vec3 point = Vec3.Parse(Owner.TextUserData);
                Vec3 dir = point - Owner.Position;
                dir = dir.GetNormalize();

                // The rotation points along the normalised direction with Z kept as up; the same
                // quaternion is built again on the next line only to produce Euler angles.
                Quat rot = Quat.FromDirectionZAxisUp(dir);

                Angles angl = Quat.FromDirectionZAxisUp(dir).ToAngles();
                // The angles' text replaces the owner's Name every frame, so looking the owner up
                // by its map name no longer finds it once rendering has begun.
                Owner.Name = angl.ToString();


                Owner.Rotation = rot;
            }
        }
    }
}
