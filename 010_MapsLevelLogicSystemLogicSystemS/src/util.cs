/*
 * Shared helpers that map scripts call to drive the interface and scene objects through the global
 * GameMap and Entities instances. Notes, dialog lines and progress are sent as translated text or
 * as prefixed screen messages. Dialog text is looked up in the table named after the map plus
 * "Messages", and note text in the table named after the map. Object helpers look an entity up by
 * name and act only when it is an HOCollected, skipping anything else without error. Collection
 * helpers count collected items in name lists to update counters, strike out notes or enable the
 * next set of items.
 */
using Engine.Renderer;
using GameCommon;
using GameEntities;

using Engine.MathEx;
using Engine.EntitySystem;
using Engine.MapSystem;
using System;
using Engine;
using Engine.PhysicsSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public static class util
	{
		/// <summary>
		/// These statics can be changed, and a new size or colour affects every note added
		/// afterwards. Each note overload pairs a fixed size with a fixed colour: big with Black,
		/// middle with Blue, small with Brown.
		/// </summary>
		public static float SmallSize = 0.018f;
		public static float MiddleSize = 0.022f;
		public static float BigSize = 0.026f;

		public static ColorValue Blue = new ColorValue(0.03f, 0, 1);
		public static ColorValue Brown = new ColorValue(0.62f, 0, 0);
		public static ColorValue Black = new ColorValue(0, 0, 0);
		
		public static void AddBigNote(string a_key, string a_value)
		{
            // a_key is the handle later passed to StrikeoutNote or RemoveNote; the text shown is
            // a_value translated in the table named after the map.
            GameMap.Instance.AddNote(a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), BigSize, Black );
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
            // Prefixes the count, so an a_count of 3 yields "3 x " followed by the translated
            // text.
            GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown);
		}
        public static void AddSmallBlackNote(string a_key, string a_value, int a_count)
        {
            GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Black);
        }
        public static void AddSmallNote(string a_key, string a_value, string[] a_strings)
		{
		// Only names that resolve to an HOCollected are counted. For example, 4 found with 1
		// collected shows "3 x …". When none resolve, both counts are 0 and the note is struck
		// out.
		int itemCount = 0;
		int collectedCount = 0;
		foreach ( string t in a_strings )
		{
			HOCollected entity = Entities.Instance.GetByName( t ) as HOCollected;
				if( entity != null )
				{
					itemCount++;
					if (entity.Collected)
						collectedCount++;
				}
			
		}

		if( collectedCount == itemCount )
		{
			GameMap.Instance.StrikeoutNote( a_key );
			return;
		}

                AddSmallBlackNote(a_key, a_value, itemCount - collectedCount);

		}
		public static void StrikeoutNote( string a_key )
		{
			GameMap.Instance.StrikeoutNote( a_key );

		}
		public static void RemoveNote( string a_key )
		{
			GameMap.Instance.RemoveNote( a_key );
		}
		public static void StrikeoutNotes(string a_key)
		{
			GameMap.Instance.StrikeoutNotes( a_key );

		}
		public static void RemoveNotes(string a_key)
		{
			GameMap.Instance.RemoveNotes( a_key );
		}

		public static void StepProgress()
		{
			// Repeated calls after the end stay at ProgressTotal, so the value shown never exceeds
			// 86.
			GameMap.Instance.ProgressCurrent += 1;
			if( GameMap.Instance.ProgressCurrent > GameMap.Instance.ProgressTotal )
				GameMap.Instance.ProgressCurrent = GameMap.Instance.ProgressTotal;
			// Scales to 0..86 and truncates: current 3 of total 10 gives 0.3 × 86 = 25.8, sent as
			// "Progress:25".
			float progress = (float)GameMap.Instance.ProgressCurrent / (float)GameMap.Instance.ProgressTotal;
			progress *= 86;
			int n = (int)progress;
			string text = "Progress:" + n.ToString();
			GameMap.Instance.AddScreenMessage( text );
		}


        public static void Say(string a_string)
        {
            // The four screen messages go out in this order: avatar, window, the raw key as name,
            // then the translated text. This overload always uses the avatar "Standart".
            GameMap.Instance.AddScreenMessage("SetDisabledAvatar:Standart");
            GameMap.Instance.ShowWindow("DialogBig");
            GameMap.Instance.AddScreenMessage("Name:" + a_string);
            GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
        }
		public static void Say(string a_avatar, string a_string)
		{
			GameMap.Instance.AddScreenMessage("SetDisabledAvatar:" + a_avatar);
			GameMap.Instance.ShowWindow("DialogBig");
			GameMap.Instance.AddScreenMessage("Name:" + a_string);
			GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
		}
		public static void SayNPC(string a_avatar, string a_string)
		{
			// Packs key, avatar and translated text into a single pipe-separated message instead
			// of separate prefixed ones.
			GameMap.Instance.AddScreenMessage("NPCDialog|" + a_string + "|" + a_avatar + "|" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
		}
		
		public static void AvatarHelp(string a_string)
		{
            // Stores the key as given; nothing here translates it.
            GameMap.Instance.AvatarHelp = a_string;
		}

        /// <summary>
        /// Включает объекты для сбора.
        /// </summary>
        /// <param name="a_subjList">Объекты для включения.</param>
        public static void EnableItemsToCollected(string[] a_subjList)
        {
            // Names that do not resolve to an HOCollected are skipped; each item found is both
            // enabled and made visible.
            foreach (string str in a_subjList)
            {
                HOCollected item = Entities.Instance.GetByName(str) as HOCollected;
                if (item != null)
                {
                    item.Enabled = true;
                    item.Visible = true;
                }
            }
        }

        /// <summary>
        /// Включает объекты для сбора, если все объекты собраны.
        /// </summary>
        /// <param name="a_objList">Объекты для проверки.</param>
        /// <param name="a_subjList">Объекты для включения.</param>
        /// <returns>Возвращает true, если все предметы в списке собраны и факт их включения. Возвращает false, если не все предметы в списке собраны.</returns>
        public static bool IsAllItemsCollected(string[] a_objList, string[] a_subjList)
        {
            int itemCount = 0;
            int collectedCount = 0;
            // Unlike the note helpers, every name counts toward itemCount even when no HOCollected
            // is found, so such a name keeps the result false.
            foreach (string str in a_objList)
            {
                itemCount++;
                HOCollected item = Entities.Instance.GetByName(str) as HOCollected;
                if (item != null)
                    if (item.Collected)
                        collectedCount++;
            }
            // An empty a_objList gives 0 == 0, which enables a_subjList and returns true.
            if (itemCount == collectedCount)
            {
                // The enabling runs on every call that finds everything collected, not only on the
                // first one.
                EnableItemsToCollected(a_subjList);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Подсчитывает количество собраных предметов из списка.
        /// </summary>
        /// <param name="a_objList">Объекты для проверки.</param>
        /// <returns>Возвращает количество собраных предметов.</returns>
        public static int CollectedItemsCount(string[] a_objList)
        {
            int itemCount = 0;
            int collectedCount = 0;
            foreach (string str in a_objList)
            {
                // Returns only the collected count; names without a matching HOCollected add
                // nothing to it.
                itemCount++;
                HOCollected item = Entities.Instance.GetByName(str) as HOCollected;
                if (item != null)
                    if (item.Collected)
                        collectedCount++;
            }
            return collectedCount;
        }

        /// <summary>
        /// Включает объект.
        /// </summary>
        /// <param name="a_objectName">Имя объекта.</param>
        public static void ObjectEnable(string a_objectName)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Enabled = true;
            }
        }

        /// <summary>
        /// Выключает объект.
        /// </summary>
        /// <param name="a_objectName">Имя объекта.</param>
        public static void ObjectDisable(string a_objectName)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Enabled = false;
            }
        }

        /// <summary>
        /// Делает объект видимым.
        /// </summary>
        /// <param name="a_objectName">Имя объекта.</param>
        public static void ObjectShow(string a_objectName)
        {
            // ObjectShow and ObjectHide change only Visible, and ObjectEnable and ObjectDisable
            // change only Enabled; EnableItemsToCollected sets both.
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Visible = true;
            }
        }

        /// <summary>
        /// Делает объект невидимым.
        /// </summary>
        /// <param name="a_objectName">Имя объекта.</param>
        public static void ObjectHide(string a_objectName)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Visible = false;
            }
        }

        /// <summary>
        /// Помечает объект как собранный.
        /// </summary>
        /// <param name="a_objectName">Имя объекта.</param>
        public static void ObjectCollected(string a_objectName)
        {
            // Only the Collected flag is set here; CollectRestObjects calls the item's own
            // ObjectCollected method instead.
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Collected = true;
            }
        }

        /// <summary>
        /// Двигает объект по пути.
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

        /// <summary>
        /// Задает положение объекта.
        /// </summary>
        public static void ObjectSetPos(string a_objectName, Vec3 a_pos)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Position = a_pos;
            }
        }

        /// <summary>
        /// Скрывает меш объекта.
        /// </summary>
        public static void ObjectHideMesh(string a_objectName, string a_meshName)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                // Every attached mesh whose Alias matches is hidden, so several meshes sharing an
                // alias change together. Other kinds of attached object are ignored.
                foreach (MapObjectAttachedObject att in obj.AttachedObjects)
                {
                    MapObjectAttachedMesh mesh = att as MapObjectAttachedMesh;
                    if ((mesh != null) && (mesh.Alias == a_meshName))
                    {
                        mesh.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Показывает меш объекта.
        /// </summary>
        public static void ObjectShowMesh(string a_objectName, string a_meshName)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                foreach (MapObjectAttachedObject att in obj.AttachedObjects)
                {
                    MapObjectAttachedMesh mesh = att as MapObjectAttachedMesh;
                    if ((mesh != null) && (mesh.Alias == a_meshName))
                    {
                        mesh.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Устанавливает статус объекта.
        /// </summary>
        public static void ObjectSetStatus(string a_objectName, int a_status)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                obj.Status = a_status;
            }
        }

        /// <summary>
        /// Узнает статус объекта.
        /// </summary>
        public static int ObjectGetStatus(string a_objectName)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                return obj.Status;
            }
            // -1 means the name did not resolve to an HOCollected.
            return -1;
        }

        /// <summary>
        /// Изменяет статус объекта.
        /// </summary>
        public static int ObjectChangeStatus(string a_objectName, int a_status)
        {
            HOCollected obj = Entities.Instance.GetByName(a_objectName) as HOCollected;
            if (obj != null)
            {
                // a_status is added as a delta, not assigned: status 2 with an a_status of -1
                // becomes 1, which is returned.
                obj.Status += a_status;
                return obj.Status;
            }
            return -1;
        }

        /// <summary>
        /// Выполняет команду консоли.
        /// </summary>
        public static void Exec(string a_command)
        {
            // Passes the text unchanged to the engine console for execution.
            EngineConsole.Instance.ExecuteString(a_command);
        }

        /// <summary>
        /// Добавляет заметку со счетчиком для половины предметов из списка.
        /// </summary>
        public static void AddSmallNoteEasyMode(string a_key, string a_value, string[] a_strings)
        {
            int itemCount = 0;
            int collectedCount = 0;
            foreach (string t in a_strings)
            {
                HOCollected entity = Entities.Instance.GetByName(t) as HOCollected;
                if (entity != null)
                {
                    itemCount++;
                    if (entity.Collected)
                        collectedCount++;
                }
            }
            // The target is half the items found, rounded up: 5 found gives ceil(2.5) = 3.
            itemCount = (int)Math.Ceiling((double)itemCount / (double)2);

            // If more than the target is collected, collectedCount is pulled back to the target so
            // the strike-out branch below is taken. With a target of 3, 4 collected strikes the
            // note out, while 1 collected shows "2 x …".
            int restCount = itemCount - collectedCount;
            if (restCount < 1)
            {
                restCount = 1;
                collectedCount = itemCount;
            }

            if (collectedCount == itemCount)
            {
                GameMap.Instance.StrikeoutNote(a_key);
                return;
            }

            AddSmallBlackNote(a_key, a_value, restCount);
        }

        /// <summary>
        /// Включает объект сбора. 
        /// В EasyMode это метода включит половину, а не все объекты.
        /// </summary>
        /// <param name="a_objList">Объекты для проверки.</param>
        /// <param name="a_subjList">Объекты для включения.</param>
        /// <returns>Возвращает true, если половина тносок в списке собрана и факт их включения. Возвращает false, если меньше половины нотосок в списке собраны.</returns>
        public static bool IsAllItemsCollectedEasyMode(string[] a_objList, string[] a_subjList)
        {
            int itemCount = 0;
            int collectedCount = 0;
            foreach (string str in a_objList)
            {
                itemCount++;
                HOCollected item = Entities.Instance.GetByName(str) as HOCollected;
                if (item != null)
                    if (item.Collected)
                        collectedCount++;
            }
            // All names count here, found or not, so 5 names give a target of 3 even if some do
            // not resolve.
            itemCount = (int)Math.Ceiling((double)itemCount / (double)2);

            // The condition is met once the collected count reaches or passes the half, including
            // when several items are collected between checks.
            if (collectedCount >= itemCount)
            {
                // Once the target is met, every resolvable item of a_objList is disabled,
                // including ones not yet collected, before a_subjList is enabled.
                foreach (string str in a_objList)
                {
                    HOCollected item = Entities.Instance.GetByName(str) as HOCollected;
                    if (item != null)
                    { item.Enabled = false; }
                }
                
                EnableItemsToCollected(a_subjList);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Собирает все еще не собранные объекты из списка.
        /// </summary>
        public static void CollectRestObjects(string[] a_objList, bool doStepProgress)
        {
            foreach (string str in a_objList)
            {
                HOCollected item = Entities.Instance.GetByName(str) as HOCollected;
                // Items already collected are skipped, so when doStepProgress is set StepProgress
                // runs once for each item newly collected here.
                if ((item != null) && (!item.Collected))
                {
                    item.ObjectCollected();
                    if (doStepProgress)
                        StepProgress();
                }
            }
        }

        /// <summary>
        /// Holds a name, a count and an active flag; no helper shown here reads or writes it.
        /// </summary>
        public struct PanelInfo
        {
            public string name;
            public int count;
            public bool active;
        }
	}
}
