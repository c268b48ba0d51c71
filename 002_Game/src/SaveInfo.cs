/*
 * Keeps a user's saved games and level results as SaveInfo records inside a per-user profile, and
 * stores them as TextBlock children of a Saves block in the profile's info file. HOUserProfile
 * loads a profile from a directory whose name must parse as a Guid and match the stored userID. It
 * builds SaveInfo records from child blocks whose name starts with "level" and merges them by
 * SaveID. The two SaveGame overloads add a record for the current map, and SaveProfile then writes
 * the records back, reusing blocks with a matching SaveID or adding new children. Records with a
 * save file feed the slot list, and records without one are level results that feed the statistics
 * list.
 */
using System;
using System.Collections.Generic;

using Engine;
using Engine.Utils;
using GameEntities;


namespace Game
{
    /// <summary>
    /// Информация к сохранению.
    /// </summary>
	public class SaveInfo
    {
        /// <summary>
        /// Strings start empty rather than null, and SetSaveInfo treats empty as absent and deletes
        /// the matching attribute.
        /// </summary>
        protected string _mapFile = string.Empty;
        protected string _mapName = string.Empty;
        protected string _levelName = string.Empty;
        protected string _levelInfo = string.Empty;

        /// <summary>
        /// ProgressCurrent out of ProgressTotal, plus the elapsed time; Progress, IsPassed and
        /// Summary are all derived from these three values.
        /// </summary>
        protected int _progressCurrent;
        protected int _progressTotal;
        protected float _progressTime;

        protected string _previewFile = string.Empty;
        protected string _saveFile = string.Empty;

        /// <summary>
        /// Identifies the record across loads: UpdateSavesList and SaveProfile match blocks by it.
        /// The constructor replaces this empty default with a fresh Guid.
        /// </summary>
        protected Guid _saveID = Guid.Empty;

        /// <summary>
        /// Сформировать информацию к сохранению.
        /// </summary>
        /// <param name="block">Блок с информацией.</param>
        /// <returns>Информация к сохранению или <b>null</b> в случае ошибки.</returns>
        public static SaveInfo GetSaveInfo(HOUserProfile userProfile, TextBlock block)
        {
            // Only blocks whose name starts with "level" in any letter case are read. A record
            // whose map name lacks that prefix can be written by AddChildTextBlock, but on the
            // next load it yields null here and is skipped.
            if (block != null && !string.IsNullOrEmpty(block.Name) && block.Name.ToLower().StartsWith("level"))
            {
                // The block name becomes the map name; the constructor's fresh SaveID remains only
                // if the block has no SaveID attribute.
                SaveInfo si = new SaveInfo(userProfile, block.Name);

                string attrib = block.GetAttribute("ProgressCurrent");
                // A missing attribute gives zero, and a failed parse also leaves zero, because
                // TryParse writes its default on failure.
                if (!string.IsNullOrEmpty(attrib)) int.TryParse(attrib, out si._progressCurrent);
                else si._progressCurrent = 0;

                attrib = block.GetAttribute("ProgressTotal");
                if (!string.IsNullOrEmpty(attrib)) int.TryParse(attrib, out si._progressTotal);
                else si._progressTotal = 0;

                attrib = block.GetAttribute("ProgressTime");
                // float.TryParse uses the current culture, matching the culture-dependent ToString
                // used by SetSaveInfo, so the value round-trips only under the same culture.
                if (!string.IsNullOrEmpty(attrib)) float.TryParse(attrib, out si._progressTime);
                else si._progressTime = 0;

                attrib = block.GetAttribute("PreviewFile");
                if (!string.IsNullOrEmpty(attrib)) si._previewFile = attrib;
                else si._previewFile = string.Empty;

                attrib = block.GetAttribute("SaveFile");
                if (!string.IsNullOrEmpty(attrib)) si._saveFile = attrib;
                else si._saveFile = string.Empty;

                attrib = block.GetAttribute("MapFile");
                if (!string.IsNullOrEmpty(attrib)) si._mapFile = attrib;
                else si._mapFile = string.Empty;

                attrib = block.GetAttribute("LevelName");
                if (!string.IsNullOrEmpty(attrib)) si._levelName = attrib;
                else si._levelName = string.Empty;

                attrib = block.GetAttribute("LevelInfo");
                if (!string.IsNullOrEmpty(attrib)) si._levelInfo = attrib;
                else si._levelInfo = string.Empty;

                attrib = block.GetAttribute("SaveID");
                // new Guid throws on a malformed value. When this is reached from GetUserProfile,
                // the exception is caught there and the whole profile load returns null.
                if (!string.IsNullOrEmpty(attrib)) si._saveID = new Guid(attrib);
                else si._saveID = Guid.Empty;

				attrib = block.GetAttribute("Kubok");
				if (!string.IsNullOrEmpty(attrib)) si._kubok = attrib;
				else si._kubok = string.Empty;

				attrib = block.GetAttribute("Medal");
				if (!string.IsNullOrEmpty(attrib)) si._medal = attrib;
				else si._medal = string.Empty;

                return si;
            }
            return null;
        }

        /// <summary>
        /// Установить текущую информацию в блок.
        /// </summary>
        /// <param name="b">Блок для обновления.</param>
        public void SetSaveInfo(TextBlock b)
        {
            // A null block leaves nothing changed.
            if(b != null)
            {
                // Unlike the attributes below, a zero ProgressCurrent neither writes nor deletes
                // its attribute, so a value already present in a reused block stays.
                if (_progressCurrent != 0) b.SetAttribute("ProgressCurrent", _progressCurrent.ToString());

                if (_progressTotal != 0) b.SetAttribute("ProgressTotal", _progressTotal.ToString());
                else b.DeleteAttribute("ProgressTotal");

                if (_progressTime != 0) b.SetAttribute("ProgressTime", _progressTime.ToString());
                else b.DeleteAttribute("ProgressTime");

                if (!string.IsNullOrEmpty(_previewFile)) b.SetAttribute("PreviewFile", _previewFile);
                else b.DeleteAttribute("PreviewFile");

                if (!string.IsNullOrEmpty(_saveFile)) b.SetAttribute("SaveFile", _saveFile);
                else b.DeleteAttribute("SaveFile");

                if (!string.IsNullOrEmpty(_mapFile)) b.SetAttribute("MapFile", _mapFile);
                else b.DeleteAttribute("MapFile");

                if (!string.IsNullOrEmpty(_levelName)) b.SetAttribute("LevelName", _levelName);
                else b.DeleteAttribute("LevelName");

                if (!string.IsNullOrEmpty(_levelInfo)) b.SetAttribute("LevelInfo", _levelInfo);
                else b.DeleteAttribute("LevelInfo");

                // Written in the "N" format, which is 32 hex digits without hyphens; SaveProfile
                // compares block attributes against this same format when it looks for an existing
                // block.
                if (_saveID != Guid.Empty) b.SetAttribute("SaveID", _saveID.ToString(HOUserProfile.FileNameFormat));
                else b.DeleteAttribute("SaveID");

				if (!string.IsNullOrEmpty(_kubok)) b.SetAttribute("Kubok", _kubok);
				else b.DeleteAttribute("Kubok");

				if (!string.IsNullOrEmpty(_medal)) b.SetAttribute("Medal", _medal);
				else b.DeleteAttribute("Medal");
            }
        }

        /// <summary>
        /// Добавить дочерний блок с текущей информацией.
        /// </summary>
        /// <param name="parentBlock">Родительский блок.</param>
        /// <returns><b>true</b> в случае если дочерный блок был успешно дабавлен, иначе <b>false</b>.</returns>
        public bool AddChildTextBlock(ref TextBlock parentBlock)
        {
            // A parent and a map name are both required, since the map name becomes the new
            // child's block name; otherwise nothing is added and false is returned.
            if (parentBlock != null && !string.IsNullOrEmpty(_mapName))
            {
                TextBlock b = null;

                if (parentBlock.Children != null)
                {
                    SaveInfo si;
                    // A child counts as this record when the save file and map name match ignoring
                    // case and both progress counts are equal; SaveID is not compared in this
                    // search.
                    foreach (TextBlock child in parentBlock.Children)
                    {
                        si = GetSaveInfo(_userProfile, child);
                        if (si != null && string.Compare(si.SaveFile, _saveFile, true) == 0 &&
                            si.ProgressCurrent == _progressCurrent && si.ProgressTotal == _progressTotal && string.Compare(si.MapName, _mapName, true) == 0)
                        {
                            b = child;
                            break;
                        }
                    }
                }

                // Without a match, a child named after the map is appended. Either way SetSaveInfo
                // overwrites its attributes, so a matched block is updated instead of duplicated.
                if (b == null) b = parentBlock.AddChild(_mapName);
                SetSaveInfo(b);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Supplies DirectoryPath for the full-path properties; when it is null those properties
        /// return an empty string.
        /// </summary>
        protected HOUserProfile _userProfile;

        /// <summary>
        /// Сформировать информацию о сохранении.
        /// </summary>
        /// <param name="mapName">Имя карты.</param>
        public SaveInfo(HOUserProfile userProfile, string mapName)
        {
            // This is the only constructor, so every instance, including one made by GetSaveInfo
            // or Copy, starts with a new Guid.
            _userProfile = userProfile;
            _mapName = mapName;
            _saveID = Guid.NewGuid();
        }

        /// <summary>
        /// Возвращает профиль пользователя.
        /// </summary>
        public HOUserProfile UserProfile
        {
            get { return _userProfile; }
        }

        /// <summary>
        /// Файл с картой.
        /// </summary>
        public string MapFile
        {
            get { return _mapFile; }
            set { _mapFile = value; }
        }

        /// <summary>
        /// Имя карты.
        /// </summary>
        public string MapName
        {
            // Read-only: the map name is fixed by the constructor and also names the child block
            // written by AddChildTextBlock.
            get { return _mapName; }
        }

        /// <summary>
        /// Имя уровня.
        /// </summary>
        public string LevelName
        {
            get { return _levelName; }
            set { _levelName = value; }
        }

        /// <summary>
        /// Информация об уровне.
        /// </summary>
        public string LevelInfo
        {
            get { return _levelInfo; }
            set { _levelInfo = value; }
        }

        protected string _kubok = string.Empty;
        public string Kubok
        {
            get { return _kubok; }
            set { _kubok = value; }
        }

        protected string _medal = string.Empty;
        public string Medal
        {
            get { return _medal; }
            set { _medal = value; }
        }

        /// <summary>
        /// Прогресс.
        /// </summary>
        public int ProgressCurrent
        {
            get { return _progressCurrent; }
            set { _progressCurrent = value; }
        }

        /// <summary>
        /// Максимальный прогресс.
        /// </summary>
        public int ProgressTotal
        {
            get { return _progressTotal; }
            set { _progressTotal = value; }
        }

        /// <summary>
        /// Время прохождения.
        /// </summary>
        public float ProgressTime
        {
            get { return _progressTime; }
            set { _progressTime = value; }
        }

        /// <summary>
        /// Прогресс.
        /// </summary>
        public float Progress
        {
            get
            {
                // Worked values: 3 of 4 gives 0.75, 4 of 4 gives 1, 0 of 0 gives 0, and 5 of 4
                // falls to the last branch and gives 0.
                if (_progressCurrent == _progressTotal)
                {
                    if (_progressCurrent != 0) return 1;
                    return 0;
                }
                else if (_progressCurrent < _progressTotal) return _progressCurrent / (float)_progressTotal;
                else return 0;
            }
        }

        /// <summary>
        /// Проверить, пройден ли уровень.
        /// </summary>
        public bool IsPassed
        {
            get
            {
                // Needs equal, nonzero counts and a positive time; for example, 4 of 4 with time 0
                // is not passed.
                return ProgressCurrent == ProgressTotal && ProgressCurrent != 0 && ProgressTime > 0;
            }
        }

        /// <summary>
        /// Превью.
        /// </summary>
        public string PreviewFile
        {
            get { return _previewFile; }
            set { _previewFile = value; }
        }

        /// <summary>
        /// Полный путь к превью.
        /// </summary>
        public string PreviewFileFullPath
        {
            get
            {
                // Combined with the profile directory, because PreviewFile holds only a name
                // relative to it.
                if (!string.IsNullOrEmpty(_previewFile) && _userProfile != null) return System.IO.Path.Combine(_userProfile.DirectoryPath, _previewFile);
                return string.Empty;
            }
        }

        /// <summary>
        /// Файл с игрой.
        /// </summary>
        public string SaveFile
        {
            get { return _saveFile; }
            set { _saveFile = value; }
        }

        /// <summary>
        /// Полный путь к файлу игры.
        /// </summary>
        public string SaveFileFullPath
        {
            get
            {
                // Same rule as PreviewFileFullPath: a name relative to the profile directory, or
                // empty when either part is missing.
                if (!string.IsNullOrEmpty(_saveFile) && _userProfile != null) return System.IO.Path.Combine(_userProfile.DirectoryPath, _saveFile);
                return string.Empty;
            }
        }

        /// <summary>
        /// ID сэйва.
        /// </summary>
        public Guid SaveID
        {
            get { return _saveID; }
            set { _saveID = value; }
        }

        /// <summary>
        /// Сделать копию текущего.
        /// </summary>
        /// <returns>Копия текущего.</returns>
        public SaveInfo Copy()
        {
            // The constructor gives the copy a new SaveID, and SaveID is not copied, so the copy
            // is written as a separate record.
            SaveInfo si = new SaveInfo(_userProfile, _mapName);
            si._levelInfo = _levelInfo;
            si._levelName = _levelName;
            si._mapFile = _mapFile;
            si._previewFile = _previewFile;
            si._progressCurrent = _progressCurrent;
            si._progressTime = _progressTime;
            si._progressTotal = _progressTotal;
            si._saveFile = _saveFile;
			si._kubok = _kubok;
			si._medal = _medal;

            return si;
        }

        /// <summary>
        /// Вычислить сводный рейтинг.
        /// </summary>
        public float Summary
        {
            get
            {
                // The completed fraction divided by the time; for example, 3 of 4 in time 50 gives
                // 0.75 / 50 = 0.015, and a zero total or zero time gives 0.
                if (_progressTotal != 0 && _progressTime != 0)
                {
                    float f = (float)ProgressCurrent / (float)ProgressTotal;
                    return f / _progressTime;
                }
                return 0;
            }
        }
    }


    /// <summary>
    /// Профиль пользователя.
    /// </summary>
    public class HOUserProfile
    {
        /// <summary>
        /// Расширения для файлов сохранения.
        /// </summary>
        public static string SaveExtension = "save";

        /// <summary>
        /// Имя файла с данными пользователя.
        /// </summary>
        public static string UserInfoFileName = "user.info";

        /// <summary>
        /// Формат имени файла.
        /// </summary>
        public static string FileNameFormat = "N";

        private string _name = string.Empty;

        /// <summary>
        /// Имя пользователя.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private Guid _userID = Guid.Empty;
        /// <summary>
        /// Written to the file as the "current" attribute only while true; SaveProfile deletes the
        /// attribute otherwise.
        /// </summary>
        private bool _isCurrent;

        /// <summary>
        /// ID пользователя.
        /// </summary>
        public Guid ID
        {
            get { return _userID; }
        }

        private string _directoryPath = string.Empty;

        /// <summary>
        /// Получить полный путь к пользовательской дирректории.
        /// </summary>
        public string DirectoryPath
        {
            get { return _directoryPath; }
        }

        /// <summary>
        /// Получить информацию о том, является ли пользователь текущим.
        /// </summary>
        public bool Current
        {
            get { return _isCurrent; }
            set { _isCurrent = value; }
        }

        /// <summary>
        /// The in-memory records. SaveProfile writes them out, and UpdateSavesList merges file
        /// blocks back into them by SaveID.
        /// </summary>
        private List<SaveInfo> _saves = new List<SaveInfo>();

        /// <summary>
        /// Сформировать информацию о пользователе.
        /// </summary>
        /// <param name="id">ID пользователя.</param>
        /// <param name="directoryPath">Путь к пользовательской дирректории.</param>
        protected HOUserProfile(Guid id, string directoryPath)
        {
            // Protected, so instances come from GetUserProfile, which loads an existing directory,
            // or from CreateUserProfile, which makes a new one.
            _userID = id;
            _directoryPath = directoryPath;
        }

        /// <summary>
        /// Создать информацию о пользователе.
        /// </summary>
        /// <param name="path">Путь к пользовательской дирректории.</param>
        /// <returns>Информация о пользователе или <b>null</b> в случае ошибки.</returns>
        public static HOUserProfile GetUserProfile(string path)
        {
            HOUserProfile up = null;
            try
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(path);
                if (di.Exists)
                {
                    // Throws when the directory name is not a Guid; the catch below turns that
                    // into a null result.
                    Guid id = new Guid(di.Name);
                    if (id != Guid.Empty)
                    {
                        string fileName = System.IO.Path.Combine(path, UserInfoFileName);
                        if (System.IO.File.Exists(fileName))
                        {
                            TextBlock block = TextBlockUtils.LoadFromRealFile(fileName);
                            if (block != null) block = block.FindChild("UserInfo");
                            if (block != null && string.Compare(block.Name, "UserInfo", true) == 0)
                            {
                                string attrib = block.GetAttribute("userID");
                                // The stored userID must equal the directory name with a
                                // case-sensitive comparison. Both are produced in the "N" format
                                // by CreateUserProfile and SaveProfile, so a directory named in
                                // another Guid format fails here.
                                if (!string.IsNullOrEmpty(attrib) && string.Compare(di.Name, attrib) == 0)
                                {
                                    up = new HOUserProfile(id, path);
                                    attrib = block.GetAttribute("name");
                                    if (!string.IsNullOrEmpty(attrib)) up.Name = attrib;

                                    attrib = block.GetAttribute("current");
                                    bool cur = false;
                                    // Parses the text that SaveProfile writes with
                                    // Current.ToString(); an absent or unparsable value leaves
                                    // Current false.
                                    if (!string.IsNullOrEmpty(attrib) && bool.TryParse(attrib, out cur)) up.Current = cur;

                                    // Fills _saves from the Saves child of the UserInfo block.
                                    up.UpdateSavesList(block);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception while reading, including a bad Guid in a directory name or save
                // block, discards the partly built profile.
                up = null;
            }

            return up;
        }

        /// <summary>
        /// Создать информацию о пользователе.
        /// </summary>
        /// <param name="baseDirectory">Путь к базовой пользовательской директории.</param>
        /// <param name="name">Имя пользователя.</param>
        /// <returns>Информация о пользователе или <b>null</b> в случае ошибки.</returns>
        public static HOUserProfile CreateUserProfile(string baseDirectory, string name)
        {
            HOUserProfile userProfile = null;

            // Trimming turns a whitespace-only name into an empty one, which the check below
            // rejects.
            if (!string.IsNullOrEmpty(name)) name = name.Trim();

            if (!string.IsNullOrEmpty(baseDirectory) && !string.IsNullOrEmpty(name) && System.IO.Directory.Exists(baseDirectory))
            {
                Guid id = Guid.Empty;
                string path = baseDirectory;

                // Draws Guids until the matching directory under the base does not exist yet, so a
                // new profile never reuses an existing directory.
                do
                {
                    id = Guid.NewGuid();
                    path = System.IO.Path.Combine(baseDirectory, id.ToString(FileNameFormat));

                    if (System.IO.Directory.Exists(path)) id = Guid.Empty;
                }
                while (id == Guid.Empty);

                // An exception from CreateDirectory is not caught here and reaches the caller.
                if (System.IO.Directory.CreateDirectory(path) != null)
                {
                    userProfile = new HOUserProfile(id, path);
                    userProfile.Name = name;

                    // Writes user.info at once, so GetUserProfile can find the new profile on a
                    // later load.
                    userProfile.SaveProfile();
                }
            }
            return userProfile;
        }

        /// <summary>
        /// Обновить список игр.
        /// </summary>
        /// <param name="block">Текстовый блок с информацией.</param>
        protected void UpdateSavesList(TextBlock block)
        {
            // A null block or a missing Saves child leaves the list unchanged.
            if (block != null)
            {
                TextBlock appBlock = block.FindChild("Saves");
                if (appBlock != null && appBlock.Children != null)
                {
                    int index;
                    SaveInfo tmpSi;
                    foreach (TextBlock b in appBlock.Children)
                    {
                        SaveInfo si = SaveInfo.GetSaveInfo(this, b);
                        if (si != null)
                        {
                            index = _saves.FindIndex((s) =>
                                {
                                    return s.SaveID == si.SaveID;
                                }
                            );

                            // On a match, the existing object is updated in place, so references
                            // held elsewhere stay valid. Only the map file, preview, progress
                            // values and save file are copied; level name, level info, Kubok and
                            // Medal keep their in-memory values.
                            if (index > -1)
                            {
                                tmpSi = _saves[index];

                                tmpSi.MapFile = si.MapFile;
                                tmpSi.PreviewFile = si.PreviewFile;
                                tmpSi.ProgressCurrent = si.ProgressCurrent;
                                tmpSi.ProgressTime = si.ProgressTime;
                                tmpSi.ProgressTotal = si.ProgressTotal;
                                tmpSi.SaveFile = si.SaveFile;
                            }
                            else _saves.Add(si);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Сохранить профиль пользователя.
        /// </summary>
        /// <returns><b>true</b> в случае успеха, иначе <b>false</b>.</returns>
        public bool SaveProfile()
        {
            string fileName = System.IO.Path.Combine(_directoryPath, UserInfoFileName);
            
            // The file holds the UserInfo block itself: DumpToString writes only what a block holds.
            TextBlock root = new TextBlock();
            TextBlock block = null;
            try
            {
                // Deletion failures are ignored, and the existence check below then decides
                // whether old content is reused.
                if (System.IO.File.Exists(fileName)) System.IO.File.Delete(fileName);
            }
            catch { }

            // Right after the delete this branch runs only if deletion failed. In that case the
            // old content is loaded and its UserInfo child is reused, or one is added.
            if (System.IO.File.Exists(fileName))
            {
                block = TextBlockUtils.LoadFromRealFile(fileName);
                if (block == null)
                {
                    block = root.AddChild("UserInfo");
                }
                else
                {
                    root = block;
                    TextBlock tmpBlock = block.FindChild("UserInfo");
                    if (tmpBlock == null) block = block.AddChild("UserInfo");
                    else block = tmpBlock;
                }
            }
            else
            {
                block = root.AddChild("UserInfo");
            }

            // Uses the "N" format so the value matches the directory name that GetUserProfile
            // compares it with.
            block.SetAttribute("userID", _userID.ToString(FileNameFormat));
            block.SetAttribute("name", _name);
            if (Current) block.SetAttribute("current", Current.ToString());
            else block.DeleteAttribute("current");

            TextBlock appBlock = block.FindChild("Saves");
            if (appBlock == null) appBlock = block.AddChild("Saves");

            bool found;
            string attrib;

            // Each record updates the block carrying its SaveID. Otherwise AddChildTextBlock
            // matches by file, progress and map name, or appends a new child. A record with an
            // empty map name is skipped there.
            foreach (SaveInfo si in Saves)
            {
                // A Saves block without children cannot hold a match, so the record goes straight
                // to AddChildTextBlock.
                found = appBlock.Children != null;
                if (found)
                {
                    found = false;
                    foreach (TextBlock b in appBlock.Children)
                    {
                        attrib = b.GetAttribute("SaveID");
                        if (string.Compare(attrib, si.SaveID.ToString(FileNameFormat)) == 0)
                        {
                            si.SetSaveInfo(b);

                            found = true;
                            break;
                        }
                    }
                }

                if (!found) si.AddChildTextBlock(ref appBlock);
            }

            try
            {
                // StreamWriter replaces the file contents; any write failure is swallowed and
                // reported as false.
                using (System.IO.StreamWriter stream = new System.IO.StreamWriter(fileName))
                {
                    stream.Write(root.DumpToString());
                }
                // Rereads the block just built: blocks whose SaveID matches a record refresh it in
                // place, and any others are appended to the list.
                UpdateSavesList(block);

                return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Список игр.
        /// </summary>
        public List<SaveInfo> Saves
        {
            get { return _saves; }
        }

        /// <summary>
        /// Список игр для отображения в слотах.
        /// </summary>
        public List<SaveInfo> SavesForSlots
        {
            get
            {
                // Keeps only records with a save file, inserting each one before the first entry
                // whose file name is equal or greater ignoring case. For example, b.save, a.save,
                // c.save come out as a, b, c. Names from GetNewSaveFileName are random Guids, so
                // this order does not follow save time.
                List<SaveInfo> list = new List<SaveInfo>();
                int index;

                foreach (SaveInfo s in _saves)
                {
                    if (!string.IsNullOrEmpty(s.SaveFile))
                    {
                        index = -1;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (string.Compare(s.SaveFile, list[i].SaveFile, true) <= 0)
                            {
                                index = i;
                                break;
                            }
                        }

                        if (index > -1) list.Insert(index, s);
                        else list.Add(s);
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Список игр для статистики.
        /// </summary>
        public List<SaveInfo> SavesForStatistics
        {
            get
            {
                // Takes only level results, meaning records without a save file, and keeps one per
                // map name ignoring case. The kept record has the highest Progress, and on a tie
                // the earlier one stays. For example, level1 at 2/4 and at 3/4 keeps 3/4. The
                // survivors are then insertion-sorted by map name.
                List<SaveInfo> list = new List<SaveInfo>();
                Dictionary<string, SaveInfo> levels = new Dictionary<string, SaveInfo>(StringComparer.OrdinalIgnoreCase);
                SaveInfo prev;

                foreach (SaveInfo s in _saves)
                {
                    if (string.IsNullOrEmpty(s.SaveFile))
                    {
                        prev = null;
                        if (!levels.TryGetValue(s.MapName.ToLower(), out prev)) levels[s.MapName.ToLower()] = s;
                        else if (prev.Progress < s.Progress) levels[s.MapName.ToLower()] = s;
                    }
                }

                int index;
                if (levels.Count > 0)
                {
                    foreach (string key in levels.Keys)
                    {
                        index = -1;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (string.Compare(levels[key].MapName, list[i].MapName, true) <= 0)
                            {
                                index = i;
                                break;
                            }
                        }

                        if (index < 0) list.Add(levels[key]);
                        else list.Insert(index, levels[key]);
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Получить новое имя файла для сохранения.
        /// </summary>
        /// <returns>Имя файла для сохранения.</returns>
        public string GetNewSaveFileName()
        {
            // A new Guid in "N" format plus the SaveExtension, e.g. 32 hex digits followed by
            // ".save"; ChangeExtension supplies the dot.
            return System.IO.Path.ChangeExtension(Guid.NewGuid().ToString(FileNameFormat), SaveExtension);
        }

        /// <summary>
        /// Получить список сохраний для заданной карты.
        /// </summary>
        /// <param name="mapName">Имя карты.</param>
        /// <returns>Список сохранений.</returns>
        public List<SaveInfo> GetSaveInfosByMapName(string mapName)
        {
            // An empty map name returns an empty list; otherwise map names are compared ignoring
            // case.
            List<SaveInfo> saves = new List<SaveInfo>();

            if (!string.IsNullOrEmpty(mapName))
            {
                foreach (SaveInfo s in _saves)
                {
                    if (string.Compare(s.MapName, mapName, true) == 0) saves.Add(s);
                }
            }

            return saves;
        }

        /// <summary>
        /// Очистить профиль пользователя.
        /// </summary>
        public void Reset()
        {
            // Deletes each record's preview and save files, ignoring failures per record, then
            // clears the list and writes the emptied profile.
            foreach (SaveInfo s in _saves)
            {
                try
                {
                    if (!string.IsNullOrEmpty(s.PreviewFile) && System.IO.File.Exists(s.PreviewFileFullPath)) System.IO.File.Delete(s.PreviewFileFullPath);
                    if (!string.IsNullOrEmpty(s.SaveFile) && System.IO.File.Exists(s.SaveFileFullPath)) System.IO.File.Delete(s.SaveFileFullPath);
                }
                catch { }
            }
            _saves.Clear();
            SaveProfile();
        }

        /// <summary>
        /// Сохранить игру.
        /// </summary>
        /// <param name="fileName">Имя файла сохранения без полного пути. Если имя файла не указано, создается новое.</param>
        /// <returns>Полный путь файла с сохранением или пустая строка в случае ошибки.</returns>
        public string SaveGame(string fileName)
        {
            if (GameMap.Instance != null)
            {
                string mapName = GameMap.Instance.Name;

                if (!string.IsNullOrEmpty(mapName))
                {
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // Walks backwards so RemoveAt does not skip entries. Every record using
                        // this file name is removed and its files are deleted. These deletions sit
                        // outside the try below, so their exceptions reach the caller.
                        int i = _saves.Count;
                        while (i-- > 0)
                        {
                            if (string.Compare(_saves[i].SaveFile, fileName, true) == 0)
                            {
                                if (System.IO.File.Exists(_saves[i].SaveFileFullPath)) System.IO.File.Delete(_saves[i].SaveFileFullPath);

                                if (!string.IsNullOrEmpty(_saves[i].PreviewFile) && System.IO.File.Exists(_saves[i].PreviewFileFullPath))
                                    System.IO.File.Delete(_saves[i].PreviewFileFullPath);

                                _saves.RemoveAt(i);
                            }
                        }
                    }

                    // SaveFile is set before WorldSave, because SaveFileFullPath is built from it
                    // and the profile directory.
                    SaveInfo save = new SaveInfo(this, mapName);
                    if (string.IsNullOrEmpty(fileName)) fileName = GetNewSaveFileName();

                    try
                    {
                        save.SaveFile = fileName;

                        // When WorldSave returns false, the file name is cleared and the record is
                        // not added, so the method returns an empty string.
                        if (GameEngineApp.Instance.WorldSave(save.SaveFileFullPath))
                        {
                            save.MapFile = GameMap.Instance.SourceMapVirtualFileName;
                            save.LevelName = GameMap.Instance.Name;
                            // The date format comes from a translated UI string, unlike the fixed
                            // format used by the parameterless overload.
                            save.LevelInfo = DateTime.Now.ToString(LanguageManager.Instance.Translate("UI", "HH:mm:ss, MM.dd.yyyy"));

                            save.ProgressTime = GameMap.Instance.Time;
                            save.ProgressCurrent = GameMap.Instance.ProgressCurrent;
                            save.ProgressTotal = GameMap.Instance.ProgressTotal;

                            // The record is added and the profile is written before the full path
                            // is returned.
                            _saves.Add(save);
                            SaveProfile();

                            return save.SaveFileFullPath;
                        }
                        else save.SaveFile = string.Empty;
                    }
                    catch
                    {
                        // On an exception, any file already written for this record is removed and
                        // its name cleared, so nothing partial stays referenced.
                        if (!string.IsNullOrEmpty(save.SaveFile))
                        {
                            if (System.IO.File.Exists(save.SaveFileFullPath)) System.IO.File.Delete(save.SaveFileFullPath);
                            save.SaveFile = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(save.PreviewFile))
                        {
                            if (System.IO.File.Exists(save.PreviewFileFullPath)) System.IO.File.Delete(save.PreviewFileFullPath);
                            save.PreviewFile = string.Empty;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Сохранить игру.
        /// </summary>
        /// <returns>Информация о сохранении или <b>null</b> в случае ошибки.</returns>
        public SaveInfo SaveGame()
        {
            // Stores a level result without a save file, so it counts for SavesForStatistics and
            // not for the slot list.
            if (GameMap.Instance != null)
            {
                string mapName = GameMap.Instance.Name;

                if (!string.IsNullOrEmpty(mapName))
                {
                    // Removes every earlier result for this map (same name ignoring case, no save
                    // file), so only the latest result for a map is kept, whatever its progress.
                    int i = _saves.Count;
                    while (i-- > 0)
                    {
                        if (string.IsNullOrEmpty(_saves[i].SaveFile) && string.Compare(_saves[i].MapName, mapName, true) == 0) _saves.RemoveAt(i);
                    }

                    SaveInfo save = new SaveInfo(this, mapName);

                    save.MapFile = GameMap.Instance.SourceMapVirtualFileName;
                    save.LevelName = GameMap.Instance.Name;
                    save.LevelInfo = DateTime.Now.ToString("HH:mm:ss, MM.dd.yyyy");

                    save.ProgressTime = GameMap.Instance.Time;
                    save.ProgressCurrent = GameMap.Instance.ProgressCurrent;
                    save.ProgressTotal = GameMap.Instance.ProgressTotal;



					// Chosen by Time: for example, 1199 picks the gold image, 1200 or 1500 the
					// silver one, and 1800 the bronze one.
					if (GameMap.Instance.Time < 1200)
						save.Kubok = "Kybok-Gold.png";
					else if (GameMap.Instance.Time < 1800)
						save.Kubok = "Kybok-Silver.png";
					else
						save.Kubok = "Kybok-Bronze.png";

					// Chosen by HelpUsed: 4 picks the gold image, 5 through 9 the silver one, and
					// 10 or more the bronze one.
					if (GameMap.Instance.HelpUsed < 5)
						save.Medal = "Medal-Gold.png";
					else if (GameMap.Instance.HelpUsed < 10)
						save.Medal = "Medal-Silver.png";
					else
						save.Medal = "Medal-Bronze.png";

                    // The result is added and the profile is written at once, and the new record
                    // is returned to the caller.
                    _saves.Add(save);
                    SaveProfile();

                    return save;
                }
            }
            return null;
        }
    }
}
