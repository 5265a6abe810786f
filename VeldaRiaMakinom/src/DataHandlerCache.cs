namespace VeldaRia.Makinom
{
	/// <summary>
	/// Maki's cache of the loaded project's settings: each settings is taken from the data handler
	/// (Maki.Data) on first use and kept until Maki.Init replaces the cache for a newly loaded project.
	/// </summary>
	public class DataHandlerCache
	{
		#region "variables"
		private EditorSettings editorSettings;
		private BackupSettings backups;
		private PluginsSettings plugins;
		private GameStatesSettings gameStates;
		private LanguagesSettings languages;
		private InputKeysSettings inputKeys;
		private GameSettings gameSettings;
		private GameControlsSettings gameControls;
		private MusicClipsSettings musicClips;
		private GlobalMachinesSettings globalMachines;
		private PrefabSaversSettings prefabSavers;
		private SceneConnectionsSettings sceneConnections;
		private UILayersSettings uiLayers;
		private UILayoutsSettings uiLayouts;
		private UIBoxesSettings uiBoxes;
		private SaveGameSettings saveGameSettings;
		private UISystemSettings uiSystem;
		private UISettings uiSettings;
		private TextCodeSettings textCodes;
		private HUDsSettings huds;

		#endregion

		#region "properties"

		/// <summary>
		/// Returns the settings for editor-only handling.
		/// </summary>
		public EditorSettings EditorSettings
		{
			get
			{
				if(this.editorSettings == null && Maki.Data != null)
				{
					this.editorSettings = Maki.Data.GetSettings<EditorSettings>();
				}
				return this.editorSettings;
			}
		}

		/// <summary>
		/// Returns the backup settings.
		/// </summary>
		public BackupSettings Backups
		{
			get
			{
				if(this.backups == null && Maki.Data != null)
				{
					this.backups = Maki.Data.GetSettings<BackupSettings>();
				}
				return this.backups;
			}
		}

		/// <summary>
		/// Returns the settings for plugins.
		/// </summary>
		public PluginsSettings Plugins
		{
			get
			{
				if(this.plugins == null && Maki.Data != null)
				{
					this.plugins = Maki.Data.GetSettings<PluginsSettings>();
				}
				return this.plugins;
			}
		}

		/// <summary>
		/// Returns the settings for the game states.
		/// </summary>
		public GameStatesSettings GameStates
		{
			get
			{
				if(this.gameStates == null && Maki.Data != null)
				{
					this.gameStates = Maki.Data.GetSettings<GameStatesSettings>();
				}
				return this.gameStates;
			}
		}

		/// <summary>
		/// Returns the settings for languages.
		/// </summary>
		public LanguagesSettings Languages
		{
			get
			{
				if(this.languages == null && Maki.Data != null)
				{
					this.languages = Maki.Data.GetSettings<LanguagesSettings>();
				}
				return this.languages;
			}
		}

		/// <summary>
		/// Returns the settings for input keys.
		/// </summary>
		public InputKeysSettings InputKeys
		{
			get
			{
				if(this.inputKeys == null && Maki.Data != null)
				{
					this.inputKeys = Maki.Data.GetSettings<InputKeysSettings>();
				}
				return this.inputKeys;
			}
		}

		/// <summary>
		/// Returns the settings for the game.
		/// </summary>
		public GameSettings GameSettings
		{
			get
			{
				if(this.gameSettings == null && Maki.Data != null)
				{
					this.gameSettings = Maki.Data.GetSettings<GameSettings>();
				}
				return this.gameSettings;
			}
		}

		/// <summary>
		/// Returns the settings for game controls.
		/// </summary>
		public GameControlsSettings GameControls
		{
			get
			{
				if(this.gameControls == null && Maki.Data != null)
				{
					this.gameControls = Maki.Data.GetSettings<GameControlsSettings>();
				}
				return this.gameControls;
			}
		}

		/// <summary>
		/// Returns the music clips settings.
		/// </summary>
		public MusicClipsSettings MusicClips
		{
			get
			{
				if(this.musicClips == null && Maki.Data != null)
				{
					this.musicClips = Maki.Data.GetSettings<MusicClipsSettings>();
				}
				return this.musicClips;
			}
		}

		/// <summary>
		/// Returns the settings for global machines.
		/// </summary>
		public GlobalMachinesSettings GlobalMachines
		{
			get
			{
				if(this.globalMachines == null && Maki.Data != null)
				{
					this.globalMachines = Maki.Data.GetSettings<GlobalMachinesSettings>();
				}
				return this.globalMachines;
			}
		}

		/// <summary>
		/// Returns the settings for prefab savers.
		/// </summary>
		public PrefabSaversSettings PrefabSavers
		{
			get
			{
				if(this.prefabSavers == null && Maki.Data != null)
				{
					this.prefabSavers = Maki.Data.GetSettings<PrefabSaversSettings>();
				}
				return this.prefabSavers;
			}
		}

		/// <summary>
		/// Returns the settings for scene connections.
		/// </summary>
		public SceneConnectionsSettings SceneConnections
		{
			get
			{
				if(this.sceneConnections == null && Maki.Data != null)
				{
					this.sceneConnections = Maki.Data.GetSettings<SceneConnectionsSettings>();
				}
				return this.sceneConnections;
			}
		}

		/// <summary>
		/// Returns the settings for UI layers.
		/// </summary>
		public UILayersSettings UILayers
		{
			get
			{
				if(this.uiLayers == null && Maki.Data != null)
				{
					this.uiLayers = Maki.Data.GetSettings<UILayersSettings>();
				}
				return this.uiLayers;
			}
		}

		/// <summary>
		/// Returns the settings for UI layouts.
		/// </summary>
		public UILayoutsSettings UILayouts
		{
			get
			{
				if(this.uiLayouts == null && Maki.Data != null)
				{
					this.uiLayouts = Maki.Data.GetSettings<UILayoutsSettings>();
				}
				return this.uiLayouts;
			}
		}

		/// <summary>
		/// Returns the settings for UI boxes.
		/// </summary>
		public UIBoxesSettings UIBoxes
		{
			get
			{
				if(this.uiBoxes == null && Maki.Data != null)
				{
					this.uiBoxes = Maki.Data.GetSettings<UIBoxesSettings>();
				}
				return this.uiBoxes;
			}
		}

		/// <summary>
		/// Returns the settings for save games.
		/// </summary>
		public SaveGameSettings SaveGameSettings
		{
			get
			{
				if(this.saveGameSettings == null && Maki.Data != null)
				{
					this.saveGameSettings = Maki.Data.GetSettings<SaveGameSettings>();
				}
				return this.saveGameSettings;
			}
		}

		/// <summary>
		/// Returns the settings for the UI system.
		/// </summary>
		public UISystemSettings UISystem
		{
			get
			{
				if(this.uiSystem == null && Maki.Data != null)
				{
					this.uiSystem = Maki.Data.GetSettings<UISystemSettings>();
				}
				return this.uiSystem;
			}
		}

		/// <summary>
		/// Returns the settings for UI.
		/// </summary>
		public UISettings UISettings
		{
			get
			{
				if(this.uiSettings == null && Maki.Data != null)
				{
					this.uiSettings = Maki.Data.GetSettings<UISettings>();
				}
				return this.uiSettings;
			}
		}

		/// <summary>
		/// Returns the settings for text codes.
		/// </summary>
		public TextCodeSettings TextCodes
		{
			get
			{
				if(this.textCodes == null && Maki.Data != null)
				{
					this.textCodes = Maki.Data.GetSettings<TextCodeSettings>();
				}
				return this.textCodes;
			}
		}

		/// <summary>
		/// Returns the settings for HUDs.
		/// </summary>
		public HUDsSettings HUDs
		{
			get
			{
				if(this.huds == null && Maki.Data != null)
				{
					this.huds = Maki.Data.GetSettings<HUDsSettings>();
				}
				return this.huds;
			}
		}

		#endregion
	}
}
