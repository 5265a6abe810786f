/*
 * Holds the editor-configured save game setup: how many slots exist and how they are named, which
 * save file handler stores the files, which game data, global variables and scene saver data are
 * saved, which options go to the player preferences, and the save, load and delete menus. The
 * constructor picks a default file handler, and EditorAutoSetup keeps that handler in line with
 * the selected type name in saveFileType. SaveMenuPause is called with true when a menu opens and
 * false when it closes; the private menuPaused flag links the two calls so only a pause made by
 * the menu is undone. The remaining methods are lookups over the configured lists and slot name
 * templates.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The save game settings: what is saved, how save files are named and stored, the save and
	/// load menus and the options stored in the player preferences.
	/// </summary>
	public class SaveGameSettings : BaseData
	{
		// file settings
		[EditorHelp("Save Slots", "The number of save game slots available in save and load menus.", "")]
		[EditorFoldout("File Settings", "Define the save game slots and how save game files are stored.", "")]
		[EditorLimit(0, false)]
		public int saveSlots = 5;

		/// <summary>
		/// Auto save slots are named through autoName and GetAutoName, separately from the regular
		/// slots in saveSlots.
		/// </summary>
		[EditorHelp("Auto Save Slots", "The number of auto save slots.", "")]
		[EditorLimit(0, false)]
		public int autoSaveSlots = 1;

		/// <summary>
		/// GetSaveName replaces every '&lt;filenumber&gt;' with the 0-based index plus one, so
		/// index 2 gives 'File 3' with this default.
		/// </summary>
		[EditorHelp("Save Name", "The name of a save game slot.\n'<filenumber>' is replaced by the slot's number.", "")]
		[EditorSeparator]
		[EditorWidth(true)]
		public string saveName = "File <filenumber>";

		/// <summary>
		/// Same template rule as saveName, applied by GetAutoName: index 0 gives 'Auto Save 1'.
		/// </summary>
		[EditorHelp("Auto Save Name", "The name of an auto save slot.\n'<filenumber>' is replaced by the slot's number.", "")]
		[EditorWidth(true)]
		public string autoName = "Auto Save <filenumber>";

		/// <summary>
		/// A standard .NET date and time format string; in the default, HH is the 24-hour clock
		/// hour and mm the minutes.
		/// </summary>
		[EditorHelp("Save Time Format", "The format of the date and time a game was saved at ('<savetime>' in the file info).\nUses the .NET date and time format.", "")]
		[EditorWidth(true)]
		public string saveTimeFormat = "yyyy-MM-dd HH:mm";

		/// <summary>
		/// The type name of the save file handler; 'saveFileSettings' is rebuilt from it.
		/// </summary>
		[EditorHelp("Save File Handler", "Select how save game files are stored:", "")]
		[EditorSeparator]
		[EditorInfo(settingBaseType = typeof(BaseSaveGameFileHandler), settingAutoSetup = "saveFileSettings")]
		public string saveFileType = "";

		/// <summary>
		/// Replaced by EditorAutoSetup whenever its type no longer matches saveFileType; it stays
		/// null if the constructor found no handler.
		/// </summary>
		[EditorEndFoldout]
		public BaseSaveGameFileHandler saveFileSettings;

		// file info
		[EditorFoldout("File Info", "The content of save game slots in save and load menus.\n'<filename>' is replaced by the slot's name, '<savenumber>' by the number of saves, '<savetime>' by the save time and '<time>' by the game time.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("FileInfo")]
		public ContentInput fileInfo = new ContentInput("<filename> (<savetime>)");

		/// <summary>
		/// Used by GetEmptyInfo for slots without a save.
		/// </summary>
		[EditorFoldout("Empty Info", "The content of empty save game slots in save and load menus.\n'<filename>' is replaced by the slot's name, '<filenumber>' by the slot's number.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("EmptyInfo")]
		public ContentInput emptyInfo = new ContentInput("<filename> - Empty");

		// save data
		[EditorHelp("Save Player Position", "The player's position, scene and camera are saved.\nIf disabled, a loaded game starts in the load scene at the load spawn point.", "")]
		[EditorFoldout("Save Data", "Define which data will be saved.", "")]
		public bool savePlayerPosition = true;

		/// <summary>
		/// Read together with saveSpawnID; both apply only when savePlayerPosition is off.
		/// </summary>
		[EditorHelp("Load Scene Name", "The scene loaded when the player's position isn't saved.", "")]
		[EditorCondition("savePlayerPosition", false)]
		[EditorWidth(true)]
		public string saveSceneName = "";

		[EditorHelp("Load Spawn ID", "The spawn point used in the load scene when the player's position isn't saved.", "")]
		[EditorEndCondition]
		public int saveSpawnID = 0;

		[EditorHelp("Save Scene Position", "The stored scene position (e.g. from 'Store Scene' nodes) is saved.", "")]
		[EditorSeparator]
		public bool saveScenePosition = true;

		[EditorHelp("Save Game Time", "The game time is saved.", "")]
		public bool saveTime = true;

		[EditorHelp("Save Block States", "The blocked states of input keys and HUDs are saved.", "")]
		public bool saveBlockStates = true;

		[EditorHelp("Save Input ID", "The current input ID is saved.", "")]
		public bool saveInputID = false;

		[EditorHelp("Object Variables", "Select how object variables are handled:\n- Ignore: Object variables are kept while the game runs, but not saved.\n- Save: Object variables are saved.\n- Run Time Only: Object variables are only available while the game object exists.", "")]
		public SaveOption objectVariableOption = SaveOption.Save;

		[EditorHelp("Terrain Changes", "Select how changes to terrains are handled:\n- Ignore: Changes are not remembered.\n- Save: Changes are remembered and saved.\n- Run Time Only: Changes are remembered while the game runs, but not saved.", "")]
		[EditorEndFoldout]
		public SaveOption terrainChangesOption = SaveOption.Ignore;

		// variables
		[EditorHelp("Save Variables", "Select which global variables are saved:\n- None: No variables are saved.\n- All: All variables are saved, except the listed variables.", "")]
		[EditorFoldout("Variable Settings", "Define which global variables are saved.", "")]
		public Selector variableSelector = Selector.All;

		/// <summary>
		/// CanSaveVariable reads this as an exclusion list, comparing with string ==, so a key must
		/// match exactly, including case.
		/// </summary>
		[EditorArray("Add Variable", "Adds a variable key that will not be saved.", "", "Remove", "Removes this variable key.", "")]
		[EditorCondition("variableSelector", Selector.All)]
		[EditorEndCondition]
		[EditorEndFoldout]
		public string[] variableList = new string[0];

		// scene savers
		[EditorHelp("Save Game Object Savers", "Select which scenes' game object saver data is saved:\n- All: All scenes.\n- Current: Only the current scene.\n- None: No game object saver data is saved.", "")]
		[EditorFoldout("Scene Data Settings", "Define how the data of game object savers and prefab savers is kept and saved.", "")]
		public SceneSaveOption saveGameObjectSavers = SceneSaveOption.All;

		[EditorHelp("Auto Remove", "The game object saver data of a scene is removed after a number of other scenes were loaded.", "")]
		public bool gameObjectSaversAutoRemove = false;

		[EditorHelp("Remove After", "The number of loaded scenes after which the data is removed.", "")]
		[EditorIndent]
		[EditorLimit(0, false)]
		[EditorCondition("gameObjectSaversAutoRemove", true)]
		[EditorEndCondition]
		public int gameObjectSaversAutoRemoveAfter = 1;

		[EditorHelp("Save Prefab Savers", "Select which scenes' prefab saver data is saved:\n- All: All scenes.\n- Current: Only the current scene.\n- None: No prefab saver data is saved.", "")]
		[EditorSeparator]
		public SceneSaveOption savePrefabSavers = SceneSaveOption.All;

		[EditorHelp("Auto Remove", "The prefab saver data of a scene is removed after a number of other scenes were loaded.", "")]
		public bool prefabSaversAutoRemove = false;

		[EditorHelp("Remove After", "The number of loaded scenes after which the data is removed.", "")]
		[EditorIndent]
		[EditorLimit(0, false)]
		[EditorCondition("prefabSaversAutoRemove", true)]
		[EditorEndCondition]
		public int prefabSaversAutoRemoveAfter = 1;

		/// <summary>
		/// BlockAutoRemoveSceneData compares names with string ==, so a scene name must match
		/// exactly, including case.
		/// </summary>
		[EditorArray("Add Scene", "Adds a scene whose data is never removed automatically.", "", "Remove", "Removes this scene.", "")]
		[EditorEndFoldout]
		public string[] blockAutoRemoveScene = new string[0];

		// options
		[EditorHelp("Store Language", "The selected language is stored in the player preferences.", "")]
		[EditorFoldout("Option Settings", "Define which options are stored in the player preferences.", "")]
		public bool storeOptionLanguage = true;

		[EditorHelp("Store Text Speed", "The selected text speed is stored in the player preferences.", "")]
		public bool storeOptionTextSpeed = true;

		[EditorHelp("Store Save Confirmation", "The save confirmation option is stored in the player preferences.", "")]
		[EditorEndFoldout]
		public bool storeSaveConfirmation = true;

		// menus
		[EditorHelp("Pause In Menus", "The game is paused while a save or load menu is open.", "")]
		[EditorFoldout("Menu Settings", "The save and load menus.", "")]
		public bool menuPause = true;

		/// <summary>
		/// SaveMenuPause passes this value and menuFreezePause both when pausing and when
		/// unpausing, so the unpause reverses the same parts the pause changed.
		/// </summary>
		[EditorHelp("Pause Time", "The game time is paused while the menu pauses the game.", "")]
		[EditorIndent]
		[EditorCondition("menuPause", true)]
		public bool menuPauseTime = true;

		[EditorHelp("Freeze Pause", "The Unity time scale is set to 0 while the menu pauses the game.", "")]
		[EditorIndent]
		[EditorEndCondition]
		public bool menuFreezePause = false;

		[EditorSeparator]
		[EditorTitleLabel("General Backgrounds")]
		[EditorArray("Add Background", "Adds a background shown with all save and load menus.", "", "Remove", "Removes this background.", "", foldout = true, foldoutText = new string[] { "Background", "The background is shown with all save and load menus.", "" })]
		public UIBackgroundSettings[] generalBackground = new UIBackgroundSettings[0];

		[EditorSeparator]
		[EditorTitleLabel("Default Backgrounds")]
		[EditorArray("Add Background", "Adds a background shown with save and load menus that don't define their own.", "", "Remove", "Removes this background.", "", foldout = true, foldoutText = new string[] { "Background", "The background is shown with menus that don't define their own.", "" })]
		public UIBackgroundSettings[] defaultBackground = new UIBackgroundSettings[0];

		[EditorFoldout("Save Menu", "The menu used to save the game.", "")]
		[EditorEndFoldout]
		public SaveGameControl saveMenu = new SaveGameControl();

		[EditorFoldout("Load Menu", "The menu used to load a game.", "")]
		[EditorEndFoldout]
		public LoadGameControl loadMenu = new LoadGameControl();

		[EditorFoldout("Delete Settings", "Deleting save game files in save and load menus.", "")]
		[EditorEndFoldout(2)]
		public DeleteSaveGameSettings deleteFile = new DeleteSaveGameSettings();

		/// <summary>
		/// Set while a menu has paused the game, so closing it only unpauses what it paused.
		/// </summary>
		private bool menuPaused = false;

		/// <summary>
		/// Uses the first save file handler found among the loaded assemblies until loaded data
		/// selects another one.
		/// </summary>
		public SaveGameSettings()
		{
			// Null entries in the returned list are skipped; if every entry is null or the list is
			// empty, saveFileSettings stays null and saveFileType stays empty.
			List<BaseSaveGameFileHandler> handlers = ReflectionTypeHandler.FindAndCreateAll<BaseSaveGameFileHandler>();
			for(int i = 0; i < handlers.Count; i++)
			{
				if(handlers[i] != null)
				{
					saveFileSettings = handlers[i];
					// Type.ToString gives the namespace-qualified name, the same form
					// EditorAutoSetup writes back into saveFileType.
					saveFileType = saveFileSettings.GetType().ToString();
					break;
				}
			}
		}

		/// <summary>
		/// Rebuilds the save file handler when the selected type changed, keeping the data both
		/// types share.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			// Acts only for the handler field, and only when there is no handler or the handler's
			// type differs from the selected name; otherwise the current handler and its settings
			// are left as they are.
			if("saveFileSettings" == fieldName && (saveFileSettings == null || !saveFileSettings.IsType(saveFileType)))
			{
				// The result is tested with 'is' below, so a name that creates nothing, or creates
				// something that is not a handler, goes to the else branch.
				object created = ReflectionTypeHandler.Instance.CreateInstance(saveFileType, typeof(BaseSaveGameFileHandler));
				if(created is BaseSaveGameFileHandler)
				{
					// The old handler's data is read before the field is overwritten; reading it
					// afterwards would read the newly created handler instead.
					DataObject data = saveFileSettings != null ? saveFileSettings.GetData() : null;
					saveFileSettings = (BaseSaveGameFileHandler)created;
					if(data != null)
					{
						// Copies the previous handler's settings into the new one; which values
						// carry over depends on the two handler types.
						saveFileSettings.SetData(data);
					}
				}
				else if(saveFileSettings != null)
				{
					// Creation failed, so the selection falls back to the existing handler's type
					// name and the field matches the handler again; with no handler, both stay
					// unchanged.
					saveFileType = saveFileSettings.GetType().ToString();
				}
			}
		}

		/// <summary>
		/// Pauses the game when a menu opens (if the game isn't paused already) and unpauses it
		/// when the menu closes, if the menu paused it.
		/// </summary>
		public void SaveMenuPause(bool pause)
		{
			// With menuPause off, both opening and closing calls do nothing and menuPaused stays
			// false.
			if(menuPause)
			{
				if(pause)
				{
					// If the game is already paused, the menu does not take ownership of the
					// pause, so closing it leaves the game paused.
					if(!Maki.Game.Paused)
					{
						menuPaused = true;
						Maki.Game.PauseGame(true, menuPauseTime, menuFreezePause);
					}
				}
				else if(menuPaused)
				{
					// Cleared before unpausing. Trace: a menu opens on a running game and pauses
					// it with menuPaused true; a second menu opening sees Paused and skips; the
					// first close unpauses, and a later close does nothing.
					menuPaused = false;
					Maki.Game.PauseGame(false, menuPauseTime, menuFreezePause);
				}
			}
		}

		/// <summary>
		/// True when the global variable with the key is saved: never with 'None', with 'All'
		/// unless the key is listed.
		/// </summary>
		public bool CanSaveVariable(string key)
		{
			// With None, or any selector value other than All, every key is refused.
			if(Selector.All == variableSelector)
			{
				// Linear search; an empty list lets every key through, and duplicate entries
				// change nothing.
				for(int i = 0; i < variableList.Length; i++)
				{
					if(variableList[i] == key)
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when the scene's data is never removed automatically.
		/// </summary>
		public bool BlockAutoRemoveSceneData(string sceneName)
		{
			// Linear search over the configured names; an empty list returns false for every
			// scene.
			for(int i = 0; i < blockAutoRemoveScene.Length; i++)
			{
				if(blockAutoRemoveScene[i] == sceneName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The name of a save game slot; index 0 is 'File 1' with the default name.
		/// </summary>
		public string GetSaveName(int index)
		{
			// The index is not checked against saveSlots, so any value is formatted: index 7 gives
			// 'File 8'.
			return saveName.Replace("<filenumber>", (index + 1).ToString());
		}

		/// <summary>
		/// The name of an auto save slot; index 0 is 'Auto Save 1' with the default name.
		/// </summary>
		public string GetAutoName(int index)
		{
			// Same numbering as GetSaveName but with the auto save template, so index 1 gives
			// 'Auto Save 2'.
			return autoName.Replace("<filenumber>", (index + 1).ToString());
		}

		/// <summary>
		/// A new content of a used save game slot.
		/// </summary>
		public UIButtonInputContent GetFileInfo()
		{
			// Placeholders such as '<filename>' are not replaced here; the returned content still
			// contains them.
			return fileInfo.GetContent();
		}

		/// <summary>
		/// A new content of an empty save game slot.
		/// </summary>
		public UIButtonInputContent GetEmptyInfo()
		{
			// Like GetFileInfo, the '<filename>' and '<filenumber>' placeholders are left in the
			// returned content.
			return emptyInfo.GetContent();
		}
	}
}
