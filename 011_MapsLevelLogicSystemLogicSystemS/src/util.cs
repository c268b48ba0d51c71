/*
 * Lets map logic scripts add, strike out and remove notes, move a progress bar, show dialog lines
 * and change scene objects by name, all through the current GameMap, LanguageManager and entity
 * registry. Most helpers look up an entity with Entities.Instance.GetByName and cast it to
 * HOCollected. If the name is missing or the entity is another type, they silently do nothing.
 * Note text is translated with the map name as the group, and dialog text with the map name plus
 * "Messages". The easy-mode variants halve the item count, rounding up, before comparing collected
 * items against it.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.ScreenSystem;
using Engine.EntitySystem.LogicSystem.RuntimeCommand;
using Engine.MathEx;
using Engine.SoundSystem;
using Engine.UISystem;
using Engine.Utils;
using GameEntities;
using GameCommon;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public static class util
	{
		#region Параметры добавления сообщения
        /// <summary>
        /// Note font sizes. They are public and mutable, so changing one affects every later note
        /// of that size.
        /// </summary>
        public static float SmallSize = 0.018f;
        public static float MiddleSize = 0.022f;
        public static float BigSize = 0.026f;

        /// <summary>
        /// Colours paired with the sizes: big notes use Black, middle notes Blue and small notes
        /// Brown, while the counted black variant and the multi-item note use Black.
        /// </summary>
        public static ColorValue Blue = new ColorValue( 0.03f, 0.0f, 1.0f );
        public static ColorValue Brown = new ColorValue( 0.62f, 0.0f, 0.00f );
        public static ColorValue Black = new ColorValue( 0.0f, 0.00f, 0.00f );
        #endregion

        #region Добавление записи
        // добавить записку - большой шрифт
        public static void AddBigNote( string a_key, string a_value )
        {
			// The key goes to AddNote untranslated, so the same key can later be passed to
			// StrikeoutNote or RemoveNote. Only the shown text is translated.
			GameMap.Instance.AddNote( a_key, LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), BigSize, Black );
		}

        // добавить записку - средний шрифт
        public static void AddMiddleNote( string a_key, string a_value )
        {
			GameMap.Instance.AddNote( a_key, LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), MiddleSize, Blue );
		}

        // добавить записку - маленький шрифт
        public static void AddSmallNote( string a_key, string a_value )
        {
			GameMap.Instance.AddNote( a_key, LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), SmallSize, Brown );
		}

        /// <summary>
        /// Prefixes the count to the translated text, so a count of 3 shows "3 x " followed by the
        /// text.
        /// </summary>
        public static void AddSmallNote( string a_key, string a_value, int a_count )
        {
            GameMap.Instance.AddNote( a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), SmallSize, Brown );
        }

        public static void AddSmallBlackNote( string a_key, string a_value, int a_count )
        {
            GameMap.Instance.AddNote( a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), SmallSize, Black );
        }

        /// <summary>
        /// Shows how many of the named HOCollected entities are still uncollected, or strikes out
        /// the note when none remain.
        /// </summary>
        public static void AddSmallNote( string a_key, string a_value, string[] a_strings )
        {
            // кол-во предыматов
            int allCount = 0;
            // кол-во подобранных
            int collCount = 0;
            // все предыматы
            foreach( string a_str in a_strings )
            {
                // Names that don't resolve to an HOCollected are not counted at all, so they
                // neither block completion nor add to the number shown.
                HOCollected obj = Entities.Instance.GetByName( a_str ) as HOCollected;
                if( obj != null )
                {
                    allCount++;
                    if( obj.Collected )
                        collCount++;
                }

            }

            // если все подобрали
			if( collCount == allCount )
            {
                // With five found and five collected the note is struck out. With an empty array,
                // or no resolvable names, both counts are 0, so the note is struck out at once.
                GameMap.Instance.StrikeoutNote( a_key );
                return;
            }

            // Otherwise the note is rewritten in small black type with the remaining count: 5
            // found and 2 collected shows "3 x " plus the text.
            AddSmallBlackNote( a_key, a_value, allCount - collCount );
        }

        public static void StrikeoutNote( string a_key )
        {
            GameMap.Instance.StrikeoutNote( a_key );
        }

        public static void RemoveNote( string a_key )
        {
            GameMap.Instance.RemoveNote( a_key );
		}

        // зачеркнуть все одинаковые ключи
        public static void StrikeoutNotes(string a_key)
        {
            // These go to the map's plural methods, while StrikeoutNote and RemoveNote above go to
            // the singular ones.
            GameMap.Instance.StrikeoutNotes(a_key);
        }

        // удалить все одинаковые ключи
		public static void RemoveNotes( string a_key )
        {
            GameMap.Instance.RemoveNotes( a_key );
        }
        #endregion

        #region Прогресс бар
        public struct PanelInfo
        {
            public string name;
            public int count;
            public bool active;
        }

        /// <summary>
        /// Advances GameMap.ProgressCurrent by one, clamped to ProgressTotal, and reports the new
        /// position as a "Progress:" screen message.
        /// </summary>
        public static void StepProgress()
        {
            GameMap.Instance.ProgressCurrent++;
            // The clamp keeps extra calls from pushing the fraction above 1, so the reported value
            // stays at most 86.
            if( GameMap.Instance.ProgressCurrent > GameMap.Instance.ProgressTotal )
                GameMap.Instance.ProgressCurrent = GameMap.Instance.ProgressTotal;

            // The fraction is scaled to 0..86 and truncated. With 3 of 10 steps, 0.3 × 86 = 25.8,
            // which is sent as "Progress:25".
            float per = (float)GameMap.Instance.ProgressCurrent / (float)GameMap.Instance.ProgressTotal;
            per *= 86.0f;

            // для уменьшения кол-ва передвижений бара, округляем
            int perInt = (int)per;

            string message = "Progress:" + perInt;
            GameMap.Instance.AddScreenMessage( message );
        }
		#endregion
		
        #region Диалоги
        /// <summary>
        /// Sends a fixed avatar, opens "DialogBig", then sends the key as the "Name:" line and its
        /// translation from the map's "Messages" group as the "Message:" line, in that order.
        /// </summary>
        public static void Say( string a_string )
		{
			GameMap.Instance.AddScreenMessage( "SetDisabledAvatar:Standart" );
			GameMap.Instance.ShowWindow( "DialogBig" );

			GameMap.Instance.AddScreenMessage( "Name:" + a_string );
            GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
        }

        // аватар
        public static void Say( string a_avatar, string a_string )
        {
            // Same sequence as the one-argument Say, but the caller chooses the avatar.
            GameMap.Instance.AddScreenMessage( "SetDisabledAvatar:" + a_avatar );
            GameMap.Instance.ShowWindow("DialogBig");

            GameMap.Instance.AddScreenMessage("Name:" + a_string);
            GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
        }

        // оживший объект, анимненный диалог
        public static void SayNPC( string a_avatar, string a_string )
        {
			// Packs the key, avatar and translated text into one "|"-separated "NPCDialog" message
			// and opens no window here.
			GameMap.Instance.AddScreenMessage( "NPCDialog|" + a_string + "|" + a_avatar + "|" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string ) );
		}

        // подсказка на кнопке помощи
        public static void AvatarHelp( string a_string )
        {
			// Stores the key as given, with no translation at this point.
			GameMap.Instance.AvatarHelp = a_string;
		}
		#endregion

        #region Общие методы для работы с предыматами
        /// <summary>
        /// Makes each named HOCollected both enabled and visible. Unknown names are skipped.
        /// </summary>
        public static void EnableItemsToCollected( string[] a_subjList )
        {
            foreach( string item in a_subjList )
            {
                HOCollected subj = Entities.Instance.GetByName( item ) as HOCollected;
                if( subj != null )
                {
                    subj.Enabled = true;
                    subj.Visible = true;
                }
            }
        }

        // Функция проверки подбора всех предыматов из a_objList.
        // Если собраны все, то включаются предыматы a_subjList и возвращается true.
        public static bool IsAllItemsCollected( string[] a_objList, string[] a_subjList )
        {
            int objCount = 0;
            int collCount = 0;
            // все предыматы
            foreach( string str in a_objList )
            {
                // objCount counts every name, including ones that don't resolve. With three names,
                // one unresolved and two collected, the test is 3 against 2, so the result is
                // false.
                objCount++;
                HOCollected obj = Entities.Instance.GetByName( str ) as HOCollected;
                if( obj != null )
                {
                    if( obj.Collected )
                        collCount++;
                }
            }

            // An empty a_objList gives 0 == 0, so a_subjList is enabled and true is returned.
            if( objCount == collCount )
            {
                // включить лежащие на комнате предыматы
                EnableItemsToCollected( a_subjList );

                return true;
            }

            return false;
        }

        // Функция возвращает, сколько подобрано из общего кол-ва на комнате - a_objList.
        public static int CollectedItemsCount( string[] a_objList )
        {
            // Only names that resolve and are collected add to the result. The result is the
            // collected count, not the list length.
            int objCount = 0;
            int collCount = 0;
            // все предыматы
            foreach( string str in a_objList )
            {
                objCount++;
                HOCollected obj = Entities.Instance.GetByName( str ) as HOCollected;
                if( obj != null )
                {
                    if( obj.Collected )
                        collCount++;
                }
            }

            return collCount;
		}
		#endregion

        // Небольшие функции для упрощения работы с объектами сцены.
        #region Объекты
        public static void ObjectEnable( string a_objectName )
        {
			HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( subj != null )
				subj.Enabled = true;
		}

        /// <summary>
        /// Each name goes through ObjectEnable, so unresolved names are skipped one at a time.
        /// </summary>
        public static void ObjectsEnable( string[] a_subjList )
        {
            foreach( string item in a_subjList )
            {
                ObjectEnable( item );
            }
        }

        public static void ObjectDisable( string a_objectName )
        {
			HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( subj != null )
				subj.Enabled = false;
		}

        public static void ObjectsDisable( string[] a_subjList )
        {
            foreach( string item in a_subjList )
            {
                ObjectDisable( item );
            }
        }

        public static void ObjectShow( string a_objectName )
        {
			HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( subj != null )
				subj.Visible = true;
        }

        public static void ObjectHide( string a_objectName )
        {
			HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( subj != null )
				subj.Visible = false;
        }

        public static void ObjectCollected( string a_objectName )
        {
			HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( subj != null )
				subj.Collected = true;
        }

        /// <summary>
        /// Sets the move type and then calls AddTimer on the entity. ObjectSetMoveOnPath further
        /// down sets the type without calling AddTimer.
        /// </summary>
        public static void ObjectMoveOnPath( string a_objectName, MoveTypes a_type )
        {
			HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( subj != null )
            {
				subj.MoveOnPath = a_type;
                subj.AddTimer();
            }
        }

        public static void ObjectSetPos( string a_objectName, Vec3 a_pos )
        {
			HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( subj != null )
				subj.Position = a_pos;
        }

        /// <summary>
        /// Hides every attached mesh whose Alias equals a_meshName exactly. Other attached object
        /// types, such as particles, are passed over.
        /// </summary>
        public static void ObjectHideMesh( string a_objectName, string a_meshName )
        {
            HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
            if( subj != null )
            {
                foreach( MapObjectAttachedObject obj in subj.AttachedObjects )
                {
                    MapObjectAttachedMesh objMesh = obj as MapObjectAttachedMesh;
                    if( objMesh != null && objMesh.Alias == a_meshName )
                        objMesh.Visible = false;
                }
            }
        }

        public static void ObjectShowMesh( string a_objectName, string a_meshName )
        {
            HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
            if( subj != null )
            {
                foreach( MapObjectAttachedObject obj in subj.AttachedObjects )
                {
                    MapObjectAttachedMesh objMesh = obj as MapObjectAttachedMesh;
                    if( objMesh != null && objMesh.Alias == a_meshName )
                        objMesh.Visible = true;
                }
            }
        }

        public static void ObjectSetStatus( string a_objectName, int a_status )
        {
            HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
            if( subj != null )
                subj.Status = a_status;
        }

        /// <summary>
        /// Returns -1 when the name doesn't resolve, which callers can't tell apart from a stored
        /// status of -1.
        /// </summary>
        public static int ObjectGetStatus( string a_objectName )
        {
            HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
            if( subj != null )
                return subj.Status;
            return -1;
        }

        /// <summary>
        /// a_status is added as a delta, not assigned: status 2 with a_status 3 becomes 5, and 5 is
        /// returned. A missing entity returns -1.
        /// </summary>
        public static int ObjectChangeStatus( string a_objectName, int a_status )
        {
            HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
            if( subj != null )
            {
                subj.Status += a_status;
                return subj.Status;
            }
            return -1;
        }

        public static void ObjectSetMoveOnPath( string a_objectName, MoveTypes a_move )
        {
            HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
            if( subj != null )
                subj.MoveOnPath = a_move;
        }

        /// <summary>
        /// Hands the string straight to the engine console to run.
        /// </summary>
        public static void Exec( string a_command )
        {
            EngineConsole.Instance.ExecuteString( a_command );
        }

        /// <summary>
        /// Works like ObjectShowMesh, but matches attached particles by Alias.
        /// </summary>
        public static void ObjectShowParticles( string a_objectName, string a_partName )
        {
            HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
            if( subj != null )
            {
                foreach( MapObjectAttachedObject obj in subj.AttachedObjects )
                {
                    MapObjectAttachedParticle objParticle = obj as MapObjectAttachedParticle;
                    if( objParticle != null && objParticle.Alias == a_partName )
                        objParticle.Visible = true;
                }
            }
        }

        public static void ObjectHideParticles( string a_objectName, string a_partName )
        {
            HOCollected subj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
            if( subj != null )
            {
                foreach( MapObjectAttachedObject obj in subj.AttachedObjects )
                {
                    MapObjectAttachedParticle objParticle = obj as MapObjectAttachedParticle;
                    if( objParticle != null && objParticle.Alias == a_partName )
                        objParticle.Visible = false;
                }
            }
        }
        #endregion

        #region Режим для бабушки
        /// <summary>
        /// Same counting as the multi-item AddSmallNote, but compared against half the found count.
        /// </summary>
        public static void AddSmallNoteEasyMode( string a_key, string a_value, string[] a_strings )
        {
            // кол-во предыматов
            int allCount = 0;
            // кол-во подобранных
            int collCount = 0;
            // все предыматы
            foreach( string a_str in a_strings )
            {
                HOCollected obj = Entities.Instance.GetByName( a_str ) as HOCollected;
                if( obj != null )
                {
                    allCount++;
                    if( obj.Collected )
                        collCount++;
                }

            }

            // Halved and rounded up: 5 found gives a target of 3. With 1 collected the note shows
            // "2 x ", and with 3 or more it is struck out.
            allCount = (int)Math.Ceiling( allCount / 2.0f );

            int numCount = allCount - collCount;
            // When the collected count already meets or passes the target, numCount would be zero
            // or negative. Setting collCount to allCount sends control to the strike-out branch.
            if( numCount < 1 )
            {
                numCount = 1;
                collCount = allCount;
            }

            // если все подобрали
            if( collCount == allCount )
            {
                GameMap.Instance.StrikeoutNote( a_key );
                return;
            }

            AddSmallBlackNote( a_key, a_value, numCount );
        }

        /// <summary>
        /// Unlike IsAllItemsCollected, on success this also disables every listed object that
        /// resolves, before enabling a_subjList.
        /// </summary>
        public static bool IsAllItemsCollectedEasyMode( string[] a_objList, string[] a_subjList )
        {
            int objCount = 0;
            int collCount = 0;

            foreach( string str in a_objList )
            {
                objCount++;
                HOCollected obj = Entities.Instance.GetByName( str ) as HOCollected;
                if( obj != null )
                {
                    if( obj.Collected )
                        collCount++;
                }
            }

            // objCount is also halved and rounded up, and the check below accepts any count at or
            // above that reduced target, for example 3 of 4 with a target of 2.
            objCount = (int)Math.Ceiling( objCount / 2.0f );

            if( collCount >= objCount )
            {
                foreach( string str in a_objList )
                {
                    HOCollected obj = Entities.Instance.GetByName( str ) as HOCollected;
                    if( obj != null )
                    {
                        obj.Enabled = false;
                    }
                }

                // включить лежащие на комнате предыматы
                EnableItemsToCollected( a_subjList );

                return true;
            }

            return false;
        }
        #endregion

        #region Для бабушки, если остались предыматы, собираем их
        /// <summary>
        /// Collects each listed entity that isn't collected yet through its own ObjectCollected
        /// method, optionally stepping progress once per entity. Items already collected don't
        /// advance progress a second time.
        /// </summary>
        public static void CollectRestObjects(string[] a_objList, bool doStepProgress)
        {
            foreach ( string item in a_objList)
            {
                HOCollected obj = Entities.Instance.GetByName(item) as HOCollected;
                    if (obj != null && !obj.Collected)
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
    }
}
