/*
 * Saves the running game to numbered slots, restores it, and builds the slot buttons that save and
 * load menus show. Slot indexes are non-negative for normal slots, RETRY_INDEX for a retry copy
 * held in memory, and AUTOSAVE_INDEX minus n for autosave slot n. Saving gathers game, audio,
 * player, camera, extension and custom data into a DataObject, turns it into XML, optionally
 * compresses it, and hands it to the file handler or the retry string. Loading runs in two stages:
 * SetLoadData applies game and pre-load custom data and starts a scene change, and Loaded applies
 * the rest and raises GameLoaded. Cached slot infos are rebuilt whenever a save or FilesChanged
 * marks them stale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom.IO;

namespace VeldaRia.Makinom
{
    public class SaveGameHandler
    {
        /// <summary>
        /// Index of the retry save, which is kept in retryData in memory instead of going through
        /// the file handler.
        /// </summary>
        public static int RETRY_INDEX = -1;
        /// <summary>
        /// Index of the first autosave slot. Autosave slot n uses index -2 - n, and Mathf.Abs(index
        /// + 2) recovers n, so index -4 is slot 2.
        /// </summary>
        public static int AUTOSAVE_INDEX = -2;

        /// <summary>
        /// Extensions add their own data on save and read it on load. If any one reports
        /// HandlePlayerPosition as true, the built-in player, scene and camera handling is turned
        /// off.
        /// </summary>
        protected List<ISaveGameHandler> extensionHandler = new List<ISaveGameHandler>();

        protected BaseSaveGameFileHandler saveFileHandler = null;
        protected ICompressionHandler compressionHandler = null;

        /// <summary>
        /// Cached button contents for the normal and autosave slots. CreateInfos fills them, and
        /// they are rebuilt when filesChanged is set or an array is missing.
        /// </summary>
        protected UIButtonInputContent[] fileInfos;
        protected UIButtonInputContent[] autoInfo;

        protected Notify savedHandler;
        protected Notify loadedHandler;

        protected bool isLoading = false;
        protected bool filesChanged = false;
        /// <summary>
        /// Holds the possibly compressed XML of the last retry save. An empty string means no retry
        /// data is held.
        /// </summary>
        protected string retryData = "";

        /// <summary>
        /// Index of the last slot saved to or loaded from. When retryData is empty and this is a
        /// normal slot, the retry index falls back to it.
        /// </summary>
        protected int lastIndex = -2;
        /// <summary>
        /// Number of saves made. It is written into each save, shown through the &lt;savenumber&gt;
        /// placeholder, and restored on load.
        /// </summary>
        protected int saveCount = 0;
        /// <summary>
        /// Slot holding the newest save by timestamp, found while CreateInfos runs. The value
        /// -10000 stands for none found.
        /// </summary>
        protected int latestSaveIndex = -10000;
        protected int latestTimestamp = 0;

        /// <summary>
        /// Custom data keyed by name, split by when it is restored: before the scene changes
        /// (SetLoadData) or after it (Loaded).
        /// </summary>
        protected Dictionary<string, ISaveData> customDataPreLoad = new Dictionary<string, ISaveData>();
        protected Dictionary<string, ISaveData> customDataPostLoad = new Dictionary<string, ISaveData>();

        public SaveGameHandler()
        {
            
        }

        /// <summary>
        /// Resets only the save counter. Slots, retry data and registrations are kept.
        /// </summary>
        public virtual void Clear()
        {
            saveCount = 0;
        }

        #region SaveFile

        /// <summary>
        /// Takes the handler from the save settings on first access unless SetSaveFileHandler
        /// supplied one. Setting null makes the next access fall back to the settings again.
        /// </summary>
        public virtual BaseSaveGameFileHandler SaveFileHandler
        {
            get
            {
                if (saveFileHandler == null)
                {
                    saveFileHandler = Maki.SaveGameSettings.saveFileSettings; 
                }
                return saveFileHandler;
            }
        }

        public virtual void SetSaveFileHandler(BaseSaveGameFileHandler handler)
        {
            saveFileHandler = handler;
        }

        /// <summary>
        /// A handler that is already registered is ignored, so each extension runs once per save
        /// and load.
        /// </summary>
        public virtual void AddExtension(ISaveGameHandler handler)
        {
            if (!extensionHandler.Contains(handler))
            {
                extensionHandler.Add(handler);
            }
        }

        public virtual ICompressionHandler CompressionHandler
        {
            get
            {
                return compressionHandler;
            }
        }

        /// <summary>
        /// Passing null turns compression off. Files are decompressed with whatever handler is set
        /// at load time, so slots written under a different setting are read with the current one.
        /// </summary>
        public virtual void SetCompression(ICompressionHandler compressionHandler)
        {
            this.compressionHandler = compressionHandler;
        }

        public virtual int LastIndex
        {
            get
            {
                return lastIndex;
            }
        }

        public virtual int LatestSaveIndex
        {
            get
            {
                return latestSaveIndex;
            }
        }

        #endregion

        #region Events

        public event Notify GameSaved
        {
            add { savedHandler += value; }
            remove { savedHandler -= value; }
        }

        public event Notify GameLoaded
        {
            add { loadedHandler += value; }
            remove { loadedHandler -= value; }
        }

        #endregion

        #region CustomData

        /// <summary>
        /// Registering a name that is already present replaces the earlier object and logs a
        /// warning. The pre-load and post-load sets are separate, so one name can sit in both.
        /// </summary>
        public virtual void RegisterCustomData(string name, ISaveData saveData, bool beforeSceneLoad)
        {
            if (beforeSceneLoad)
            {
                if (customDataPreLoad.ContainsKey(name))
                {
                    Debug.LogWarning("Warning: Custom save data with name '" + name + "' already registered (before scene load).");
                    customDataPreLoad[name] = saveData;
                }
                else
                {
                    customDataPreLoad.Add(name, saveData);
                }
            }
            else
            {
                if (customDataPostLoad.ContainsKey(name))
                {
                    Debug.LogWarning("Warning: Custom save data with name '" + name + "' already registered (after scene load).");
                    customDataPostLoad[name] = saveData;
                }
                else
                {
                    customDataPostLoad.Add(name, saveData);
                }
            }
        }

        /// <summary>
        /// Removing a name that is not registered does nothing.
        /// </summary>
        public virtual void UnregisterCustomData(string name, bool beforeSceneLoad)
        {
            if (beforeSceneLoad)
            {
                if (customDataPreLoad.ContainsKey(name))
                {
                    customDataPreLoad.Remove(name);
                }
            }
            else
            {
                if (customDataPostLoad.ContainsKey(name))
                {
                    customDataPostLoad.Remove(name);
                }
            }
        }

        #endregion

        #region SaveGame

        /// <summary>
        /// Marks the slot infos stale so the next GetFileInfo or HasContinue rebuilds them. The
        /// counter is raised before GetSaveData so &lt;savenumber&gt; shows the new count; the
        /// third save writes 3.
        /// </summary>
        public virtual void Save(int index)
        {
            filesChanged = true;
            saveCount++;

            SaveFile(index, GetSaveData().ToXML("savegame"));

            // Only normal slots notify the save menu. Retry and autosave saves skip it, but every
            // save raises GameSaved.
            if (index >= 0)
            {
                Maki.SaveGameSettings.saveMenu.SavedGame(index);
            }

            if (savedHandler != null)
            {
                savedHandler();
            }
        }

        /// <summary>
        /// Builds the full save as a DataObject. Besides the game state, it stores the rendered
        /// slot texts so CreateFileInfo can later show a slot button by reading them back without
        /// restoring the game.
        /// </summary>
        public virtual DataObject GetSaveData()
        {
            DataObject data = new DataObject();
            DateTime now = DateTime.Now;
            // Seconds from 1970 to the current local time, cast to int. CreateFileInfo compares
            // these to find the newest slot.
            int timestamp = (int)(now - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            string timeString = now.ToString(Maki.SaveGameSettings.saveTimeFormat);
            data.Set("savetimestamp", timestamp);

            // The slot template from the settings, filled in step by step and reduced to plain
            // text at the end.
            UIButtonInputContent fileInfo = Maki.SaveGameSettings.GetFileInfo();

            fileInfo.Replace("<savenumber>", saveCount.ToString());
            fileInfo.Replace("<savetime>", timeString);
            if (Maki.SaveGameSettings.saveTime)
            {
                fileInfo.Replace("<time>", Maki.Game.GetTimeString());
            }

            data.Set("saveCount", saveCount);
            data.Set("game", Maki.Game.SaveGame());
            data.Set("audio", Maki.Audio.SaveGame());

            // Every extension adds its data. If any one claims HandlePlayerPosition, the built-in
            // player, scene and camera entries are left out.
            bool handlePlayerPosition = true;
            for (int i = 0; i < extensionHandler.Count; i++)
            {
                extensionHandler[i].AddSaveData(ref fileInfo, data);
                if (extensionHandler[i].HandlePlayerPosition)
                {
                    handlePlayerPosition = false;
                }
            }

            if (handlePlayerPosition && Maki.SaveGameSettings.savePlayerPosition)
            {
                data.Set("player", Maki.Game.Player.SaveGame());
                data.Set("scenename", SceneManager.GetActiveScene().name);

                Camera cam = Maki.Game.Camera;
                if (cam != null)
                {
                    data.Set("campos", cam.transform.position);
                    data.Set("camrot", cam.transform.eulerAngles);
                    data.Set("camfov", cam.fieldOfView);
                }
            }

            // Variable placeholders are replaced last, after extensions have had a chance to
            // change the text.
            fileInfo.ReplaceSpecials(Maki.Game.Variables);

            // A missing main text or description is stored as an empty string, so both keys are
            // always written.
            data.Set("fileInfo",  (fileInfo.mainContent != null) ? fileInfo.mainContent.Text : "");
            data.Set("fileDescription", (fileInfo.Description != null) ? fileInfo.Description.Text : "");

            // Additional texts are stored only when the template has some. They go in a sub-object
            // keyed the same way, so CreateFileInfo can match them.
            if (fileInfo.additionalContent != null)
            {
                if (fileInfo.additionalContent.Count > 0)
                {
                    DataObject addContent = new DataObject();
                    foreach (KeyValuePair<string, UIText> item in fileInfo.additionalContent)
                    {
                        addContent.Set(item.Key, item.Value.Text);
                    }
                    data.Set("fileAddContent", addContent);
                }
            }

            // Each registered object saves itself under its name. The sub-object is only written
            // when something is registered.
            if (customDataPreLoad.Count > 0)
            {
                DataObject customData = new DataObject();
                foreach(KeyValuePair<string, ISaveData> item in customDataPreLoad)
                {
                    customData.Set(item.Key, item.Value.SaveGame());
                }
                data.Set("customDataPreLoad", customData);
            }

            if (customDataPostLoad.Count > 0)
            {
                DataObject customData = new DataObject();
                foreach (KeyValuePair<string, ISaveData> item in customDataPostLoad)
                {
                    customData.Set(item.Key, item.Value.SaveGame());
                }
                data.Set("customDataPostLoad", customData);
            }

            return data;
        }

        public virtual bool IsLoading
        {
            get
            {
                return isLoading;
            }
        }

        /// <summary>
        /// Does nothing if the slot has no file. Otherwise it clears and stops the running game
        /// before reading, then records the slot in lastIndex so a retry can fall back to it.
        /// </summary>
        public virtual void Load(int index)
        {
            if (FileExists(index))
            {
                Maki.Clear(false, false, true);
                Maki.Game.Running = false;
                Maki.GlobalMachines.StopAll();
                Maki.Plugins.OnLoadGame();
                DataObject data = LoadFile(index);
                if (data != null)
                {
                    lastIndex = index;
                    SetLoadData(data);
                }
            }
        }

        /// <summary>
        /// First stage of loading. Scene name and spawn ID start from the settings, and extensions
        /// may change them through ref; with built-in position handling, a stored scene name wins
        /// and spawn ID becomes -1. Pre-load custom data is applied before a new SceneChanger
        /// object loads the scene with the data, and the load menu receives that changer. isLoading
        /// stays true until Loaded runs.
        /// </summary>
        public virtual void SetLoadData(DataObject data)
        {
            if (data != null)
            {
                isLoading = true;
                string sceneName = Maki.SaveGameSettings.saveSceneName;
                int spawnID = Maki.SaveGameSettings.saveSpawnID;

                // saveCount is restored so later saves continue the numbering.
                data.Get("saveCount", ref saveCount);
                Maki.Game.LoadGame(data.GetFile("game"));

                bool handlePlayerPosition = true;
                for (int i = 0; i < extensionHandler.Count; i++)
                {
                    extensionHandler[i].SetLoadData(data, ref sceneName, ref spawnID);
                    if (extensionHandler[i].HandlePlayerPosition)
                    {
                        handlePlayerPosition = false;
                    }
                }

                if (handlePlayerPosition && Maki.SaveGameSettings.savePlayerPosition)
                {
                    string temp = null;
                    data.Get("scenename", ref temp);
                    // An empty or missing stored scene name keeps the scene and spawn ID from the
                    // settings.
                    if (temp != null && temp != "")
                    {
                        sceneName = temp;
                        spawnID = -1;
                    }
                }

                DataObject customData = data.GetFile("customDataPreLoad");
                if (customData != null)
                {
                    // Loops over registered objects, not stored entries. An object with no stored
                    // entry gets whatever GetFile returns for that key, and stored entries with no
                    // registered object are ignored.
                    foreach (KeyValuePair<string, ISaveData> item in customDataPreLoad)
                    {
                        item.Value.LoadGame(customData.GetFile(item.Key));
                    }
                }

                SceneChanger saveLoadActive = new GameObject("_LoadSceneChanger").AddComponent<SceneChanger>();
                saveLoadActive.LoadSaveGame(sceneName, data, spawnID);
                Maki.SaveGameSettings.loadMenu.LoadSaveGame(saveLoadActive);
            }
        }

        /// <summary>
        /// Second stage of loading: applies post-load custom data, extension data, player and
        /// camera, and audio. Global machine and HUD setup, clearing isLoading, and raising
        /// GameLoaded run even when data is null.
        /// </summary>
        public virtual void Loaded(DataObject data)
        {
            if (data != null)
            {
                DataObject customData = data.GetFile("customDataPostLoad");
                if (customData != null)
                {
                    foreach (KeyValuePair<string, ISaveData> item in customDataPostLoad)
                    {
                        item.Value.LoadGame(customData.GetFile(item.Key));
                    }
                }

                bool handlePlayerPosition = true;
                for (int i = 0; i < extensionHandler.Count; i++)
                {
                    extensionHandler[i].Loaded(data);
                    if (extensionHandler[i].HandlePlayerPosition)
                    {
                        handlePlayerPosition = false;
                    }
                }

                if (handlePlayerPosition && Maki.SaveGameSettings.savePlayerPosition)
                {
                    Maki.Game.Player.LoadGame(data.GetFile("player"));

                    Camera cam = Maki.Game.Camera;
                    if (cam != null)
                    {
                        // Position and rotation start at zero before reading, while the field of
                        // view starts from the camera's current value.
                        Vector3 vec = Vector3.zero;
                        data.Get("campos", ref vec);
                        cam.transform.position = vec;
                        vec = Vector3.zero;
                        data.Get("camrot", ref vec);
                        cam.transform.eulerAngles = vec;
                        float fov = cam.fieldOfView;
                        data.Get("camfov", ref fov);
                        cam.fieldOfView = fov;
                    }
                }

                Maki.Audio.LoadGame(data.GetFile("audio"));
            }

            Maki.GlobalMachines.InitGlobalMachines();
            Maki.UI.RecreateHUDs();

            isLoading = false;

            if (loadedHandler != null)
            {
                loadedHandler();
            }
        }

        #endregion

        #region Information

        public virtual void FilesChanged()
        {
            filesChanged = true;
        }

        /// <summary>
        /// Rebuilds all infos when they are marked stale, when a cache is missing, or when a normal
        /// slot's entry is null. Indexes at or below AUTOSAVE_INDEX read autoInfo, so -3 reads
        /// autoInfo[1]; other indexes read fileInfos.
        /// </summary>
        public virtual UIButtonInputContent GetFileInfo(int index)
        {
            if (filesChanged || fileInfos == null || (!(index < 0) && fileInfos[index] == null) || autoInfo == null)
            {
                CreateInfos();
            }

            if (index <= AUTOSAVE_INDEX)
            {
                return autoInfo[Mathf.Abs(index + 2)];
            }
            else
            {
                return fileInfos[index];
            }
        }

        /// <summary>
        /// Rebuilds both caches from the current slot counts in the settings and, as a side effect,
        /// finds the newest save. latestTimestamp starts at -1 so a save with timestamp 0 still
        /// counts.
        /// </summary>
        public virtual void CreateInfos()
        {
            latestSaveIndex = -10000;
            latestTimestamp = -1;

            filesChanged = false;
            fileInfos = new UIButtonInputContent[Maki.SaveGameSettings.saveSlots];
            for (int i = 0; i < fileInfos.Length; i++)
            {
                fileInfos[i] = CreateFileInfo(i);
            }
            autoInfo = new UIButtonInputContent[Maki.SaveGameSettings.autoSaveSlots];
            for (int i = 0; i < autoInfo.Length; i++)
            {
                autoInfo[i] = CreateFileInfo(AUTOSAVE_INDEX - i);
            }
        }

        /// <summary>
        /// An existing slot has its stored texts read into a fresh template. An empty slot uses the
        /// empty template with &lt;filenumber&gt; as a 1-based number, so index 0 shows 1 and index
        /// -3 shows 2. Either way, &lt;filename&gt; gets the normal or autosave name.
        /// </summary>
        public virtual UIButtonInputContent CreateFileInfo(int index)
        {
            UIButtonInputContent fileInfo;

            if (FileExists(index))
            {
                fileInfo = Maki.SaveGameSettings.GetFileInfo();
                DataObject data = LoadFile(index);

                if (fileInfo.mainContent != null)
                {
                    data.Get("fileInfo", ref fileInfo.mainContent.text);
                }
				if (fileInfo.Description != null)  {
                    data.Get("fileDescription", ref fileInfo.Description.text);
				}

                if (fileInfo.additionalContent != null)
                {
                    if (fileInfo.additionalContent.Count > 0)
                    {
                        DataObject addContent = data.GetFile("fileAddContent");
                        if (addContent != null)
                        {
                            foreach (KeyValuePair<string, UIText> item in fileInfo.additionalContent)
                            {
                                addContent.Get(item.Key, ref item.Value.text);
                            }
                        }
                    }
                }

                int timestamp = 0;
                data.Get("savetimestamp", ref timestamp);
                // The comparison is strictly greater, so on equal timestamps the slot built first
                // keeps the mark. CreateInfos builds normal slots before autosaves.
                if (timestamp > latestTimestamp)
                {
                    latestSaveIndex = index;
                    latestTimestamp = timestamp;
                }
            }
            else
            {
                fileInfo = Maki.SaveGameSettings.GetEmptyInfo();
                if (index <= AUTOSAVE_INDEX)
                {
                    fileInfo.Replace("<filenumber>", (Mathf.Abs(index + 2) + 1).ToString());
                }
                else
                {
                    fileInfo.Replace("<filenumber>", (index + 1).ToString());
                }
            }

            if (index <= AUTOSAVE_INDEX)
            {
                fileInfo.Replace("<filename>", Maki.SaveGameSettings.GetAutoName(Mathf.Abs(index + 2)));
            }
            else
            {
                fileInfo.Replace("<filename>", Maki.SaveGameSettings.GetSaveName(index));
            }

            return fileInfo;
        }

        /// <summary>
        /// Fills list and action in parallel, with action holding the slot index for each button.
        /// Autosave slots come first; they are listed only if they hold a file unless allAutoSlots
        /// is set, and enabled only when a file exists. Normal slots are always listed and enabled
        /// when saving or when a file exists. The cancel button is added last.
        /// </summary>
        public virtual void GetFileList(bool isLoad, bool addNormalSlots, bool addAutoSlots, bool allAutoSlots, List<UIButtonInputContent> list, List<int> action, AddCancelButton cancelButton, UICustomInputSettings fileCustomInput, UICustomInputSettings emptyCustomInput)
        {
            if (addAutoSlots)
            {
                int index;
                bool fileExists;
                UIButtonInputContent buttonContent;
                for (int i = 0; i < Maki.SaveGameSettings.autoSaveSlots; i++)
                {
                    index = AUTOSAVE_INDEX - i;
                    fileExists = FileExists(index);
                    if (allAutoSlots || fileExists)
                    {
                        buttonContent = GetFileInfo(index);
                        buttonContent.IsActive = fileExists;

                        if (fileExists)
                        {
                            fileCustomInput.Use(buttonContent);
                        }
                        else
                        {
                            emptyCustomInput.Use(buttonContent);
                        }

                        list.Add(buttonContent);
                        action.Add(index);
                    }
                }
            }

            if (addNormalSlots)
            {
                bool fileExists;
                UIButtonInputContent buttonContent;
                for (int i = 0; i < Maki.SaveGameSettings.saveSlots; i++)
                {
                    fileExists = FileExists(i);
                    buttonContent = GetFileInfo(i);
                    buttonContent.IsActive = (!isLoad || fileExists);

                    if (fileExists)
                    {
                        fileCustomInput.Use(buttonContent);
                    }
                    else
                    {
                        emptyCustomInput.Use(buttonContent);
                    }
                    
                    list.Add(buttonContent);
                    action.Add(i);
                }
            }

            cancelButton.AddButton(list, action);
        }

        /// <summary>
        /// Adds the info of every autosave slot in slot order, whether or not a file exists.
        /// </summary>
        public virtual void GetAutoSaveSlotChoice(List<UIButtonInputContent> list)
        {
            for (int i = 0; i < Maki.SaveGameSettings.autoSaveSlots; i++)
            {
                list.Add(GetFileInfo(AUTOSAVE_INDEX - i));
            }
        }

        /// <summary>
        /// Refreshes the caches first so latestSaveIndex is current. Because &amp;&amp; binds
        /// tighter than ||, the retry index counts without a file check, while autosave indexes and
        /// normal indexes below the slot count also need the file to exist.
        /// </summary>
        public virtual bool HasContinue()
        {
            if (filesChanged || fileInfos == null || autoInfo == null)
            {
                CreateInfos();
            }

            return ((latestSaveIndex == RETRY_INDEX) ||
                    (latestSaveIndex <= AUTOSAVE_INDEX ||
                    (latestSaveIndex >= 0 && latestSaveIndex < Maki.SaveGameSettings.saveSlots)) && FileExists(latestSaveIndex));
        }

        /// <summary>
        /// Loads the newest slot found by the last CreateInfos run.
        /// </summary>
        public virtual void Continue()
        {
            Load(latestSaveIndex);
        }
        #endregion

        #region Files

        /// <summary>
        /// lastIndex is updated for every save, including retry and autosave ones. Without a file
        /// handler, a normal or autosave save is not written.
        /// </summary>
        protected virtual void SaveFile(int index, string data)
        {
            if (compressionHandler != null)
            {
                // Compression applies to the retry string as well. LoadFile decompresses both
                // retry data and file data.
                data = compressionHandler.CompressString(data);
            }

            lastIndex = index;

            if (index == RETRY_INDEX)
            {
                retryData = data;
            }
            else if (SaveFileHandler != null)
            {
                SaveFileHandler.SaveFile(index, data);
            }
        }

        /// <summary>
        /// For the retry index, uses the string held in memory, or reloads the last normal slot
        /// when that string is empty. Anything that cannot be read, including an empty stored
        /// string, yields a new empty DataObject rather than null.
        /// </summary>
        public virtual DataObject LoadFile(int index)
        {
            string data;

            if (index == RETRY_INDEX)
            {
                if (retryData != "")
                {
                    data = retryData;

                    if (compressionHandler != null)
                    {
                        data = compressionHandler.DecompressString(data);
                    }

                    return new XMLParser(data, null).Parse();
                }
                else if (lastIndex > RETRY_INDEX)
                {
                    return LoadFile(lastIndex);
                }
            }
            else if (SaveFileHandler != null && FileExists(index))
            {
                data = SaveFileHandler.LoadFile(index);

                if (!string.IsNullOrEmpty(data))
                {
                    if (compressionHandler != null)
                    {
                        data = compressionHandler.DecompressString(data);
                    }

                    return new XMLParser(data, null).Parse();
                }
            }

            return new DataObject();
        }

        /// <summary>
        /// Clearing retry data also resets lastIndex, so the retry no longer falls back to a slot.
        /// The caches are rebuilt after every call.
        /// </summary>
        public virtual void DeleteFile(int index)
        {
            if (index == RETRY_INDEX)
            {
                retryData = "";
                lastIndex = -2;
            }
            else if (SaveFileHandler != null && FileExists(index))
            {
                SaveFileHandler.DeleteFile(index);
            }

            CreateInfos();
        }

        /// <summary>
        /// True if any autosave or normal slot holds a file, checking autosaves first. Retry data
        /// is not considered.
        /// </summary>
        public virtual bool FileExists()
        {
            for (int i = 0; i < Maki.SaveGameSettings.autoSaveSlots; i++)
            {
                int index = AUTOSAVE_INDEX - i;
                if (FileExists(index))
                {
                    return true;
                }
            }

            for (int i = 0; i < Maki.SaveGameSettings.saveSlots; i++)
            {
                if (FileExists(i))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The retry index exists if retryData is set or if the last used normal slot exists. Other
        /// indexes ask the file handler, and without one nothing exists.
        /// </summary>
        public virtual bool FileExists(int index)
        {
            if (index == RETRY_INDEX)
            {
                if (retryData != "")
                {
                    return true;
                }
                else if (lastIndex > RETRY_INDEX)
                {
                    return FileExists(lastIndex);
                }
            }
            else if (SaveFileHandler != null)
            {
                return SaveFileHandler.FileExists(index);
            }

            return false;
        }

        #endregion

        #region FileInfo

        /// <summary>
        /// Builds a name from the index, so -3 gives savegameAUTO1 and 4 gives savegame4.
        /// </summary>
        public virtual string GetFileName(int index)
        {
            if (index <= AUTOSAVE_INDEX)
            {
                return "savegameAUTO" + Mathf.Abs(index + 2);
            }
            else
            {
                return "savegame" + index;
            }
        }

        /// <summary>
        /// Returns a slot's display name from the settings, using the autosave slot number for
        /// autosave indexes.
        /// </summary>
        public virtual string GetFileNumberText(int index)
        {
            if (index <= AUTOSAVE_INDEX)
            {
                return Maki.SaveGameSettings.GetAutoName(Mathf.Abs(index + 2));
            }
            else
            {
                return Maki.SaveGameSettings.GetSaveName(index);
            }
        }

        /// <summary>
        /// Uses the same name choice as GetFileNumberText, written into the &lt;filename&gt;
        /// placeholder of the given content.
        /// </summary>
        public virtual void GetFileNumber(int index, UIContent content)
        {
            if (index <= AUTOSAVE_INDEX)
            {
                content.Replace("<filename>", Maki.SaveGameSettings.GetAutoName(Mathf.Abs(index + 2)));
            }
            else
            {
                content.Replace("<filename>", Maki.SaveGameSettings.GetSaveName(index));
            }
        }

        #endregion

        /// <summary>
        /// Unlike FileExists(RETRY_INDEX), this does not check that the last slot's file still
        /// exists, only that a normal slot was last used.
        /// </summary>
        public virtual bool RetryAvailable()
        {
            return retryData != "" || lastIndex > RETRY_INDEX;
        }
    }
}
