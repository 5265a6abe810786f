using System.IO;
using UnityEngine;
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Main class of the Makinom plugin. 
    /// Allows to access all registered handlers that the other components use on runtime.
    /// </summary>
    public sealed class Maki
    {
        #region "constants"

        /// <summary>
        /// Version of the toolkit itself; LoadedVersion reports the version stored in the loaded
        /// project asset instead.
        /// </summary>
        public static string VERSION = "2.21.0";

        #endregion

        #region "variables"

        // handlers
        private static object instanceLock = new object();
        private static Maki instance;
        private MakinomHandler makinomHandler;
        private DataHandler dataHandler;
        private GameHandler gameHandler;
        private UI.BaseUIHandler uiHandler;
        private ControlHandler controlHandler;
        private SaveGameHandler saveGameHandler;
        private PoolingHandler poolingHandler;
        private MachineHandler machineHandler;
        private AudioHandler audioHandler;
        private FadeHandler fadeHandler;
        private ReflectionTypeHandler typeHandler;
        private ISecurityHandler securityHandler;

        //events
        private UpdateTick tickHandler;
        private UpdateTick lateTickHandler;
        private UpdateTick fixedTickHandler;
        private UpdateTick lateFixedTickHandler;
        private UpdateTick sceneLoadedHandler;
        private SceneLoaded sceneNameLoadedHandler;
        private Notify applicationQuitHandler;

        // Cache for data handlers
        private DataHandlerCache dataCache = new DataHandlerCache();

        // Handle ticks
        private bool isRegistered = false;

        #endregion

        #region "constructors"

        /// <summary>
        /// Only reached through Instance and Initialize, both under instanceLock. A second
        /// construction only logs an error and leaves the existing singleton and its project
        /// untouched.
        /// </summary>
        private Maki(MakinomProjectAsset project)
        {
            if (instance != null)
            {
                Debug.LogError("You can't create two instances of Makinom!");
            }
            else
            {
                // Must be assigned before Init. Init reads settings through static accessors that
                // go through Instance. With the field still null, the getter would construct
                // another Maki(null) and recurse, because the lock is re-entrant on the same
                // thread.
                instance = this;
                Init(project);
            }
        }

        #endregion

        #region "properties"

        // get the singleton instance
        public static Maki Instance
        {
            // Lazily creates the singleton with a null project when nothing called Initialize
            // first. Nearly every static accessor below goes through here, so reading any of them
            // can trigger that creation.
            get
            {
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            // The result is discarded because the constructor stores itself in the
                            // instance field.
                            new Maki(null);
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Initialize Makinom with a project asset.
        /// </summary>
        /// <param name="project">The project asset to load.</param>
        /// <returns>The Makinom instance.</returns>
        public static Maki Initialize(MakinomProjectAsset project)
        {
            // The first call constructs with the given project. Later calls reload that project
            // into the existing instance rather than creating a new one.
            if (instance == null)
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        new Maki(project);
                    }
                }
            }
            else
            {
                // reload project completely
                instance.Init(project);
            }
            return instance;
        }

        /// <summary>
        /// Returns true when the Makinom singleton has been instantiated
        /// internally.
        /// </summary>
        public static bool Instantiated => instance != null;

        /// <summary>
        /// Returns true when the instance has been initialized.
        /// </summary>
        public static bool Initialized => (
            instance != null
            && Data != null
            && Data.ProjectAsset != null
            && Data.DataLoaded);

        /// <summary>
        /// Returns the version of the loaded project or empty,
        /// when the project hasn't been loaded yet.
        /// </summary>
        public static string LoadedVersion => Initialized ? Data.ProjectAsset.Version : "";

        #endregion

        #region "methods"

        /// <summary>
        /// Undoes the play-mode subscriptions made in Init, using the handler and settings objects
        /// that are still current. Delegate removal matches target and method, so this must run
        /// before Init replaces those objects. Otherwise the old delegates stay attached and fire
        /// alongside the new ones after a reload. Removing a delegate that was never added does
        /// nothing.
        /// </summary>
        private void ClearRegisters()
        {
            // isRegistered only becomes true in the play-mode branch of Init, so after an
            // edit-mode Init nothing is removed.
            if (isRegistered)
            {
                if (audioHandler != null)
                {
                    this.Tick -= audioHandler.Tick;
                }
                if (controlHandler != null)
                {
                    this.Tick -= controlHandler.UpdateMousePosition;
                    this.Tick -= controlHandler.Tick;
                }
                if (gameHandler != null)
                {
                    this.Tick -= gameHandler.Tick;
                    this.SceneLoaded -= gameHandler.SceneLoaded;
                    this.SceneNameLoaded -= gameHandler.SceneLoaded;
                }
                if (poolingHandler != null)
                {
                    this.SceneLoaded -= poolingHandler.SceneLoaded;
                }
                if (fadeHandler != null)
                {
                    this.Tick -= fadeHandler.Tick;
                }
                if (uiHandler != null)
                {
                    this.Tick -= uiHandler.Tick;
                }
                // InputKeys and GlobalMachines are read from dataCache, which Init replaces right
                // after this method returns. This is the last point where the previously
                // subscribed objects can still be reached.
                if (Data != null)
                {
                    if (InputKeys != null)
                    {
                        this.Tick -= InputKeys.Tick;
                        this.FixedTick -= InputKeys.FixedTick;
                        this.LateFixedTick -= InputKeys.LateFixedTick;
                    }
                    if (GlobalMachines != null)
                    {
                        this.Tick -= GlobalMachines.Tick;
                        // The scene-change event lives on the control handler, so the global
                        // machines are unhooked there.
                        Control.SceneChangeInfo -= GlobalMachines.SceneChangeMachines;
                    }
                    if (MachineHandler != null)
                    {
                        this.Tick -= MachineHandler.UpdateMachines.Tick;
                        this.LateTick -= MachineHandler.LateUpdateMachines.Tick;
                        this.FixedTick -= MachineHandler.FixedUpdateMachines.Tick;
                    }
                }
                isRegistered = false;
            }
        }

        /// <summary>
        /// Builds or rebuilds the whole runtime for a project, on first construction and on every
        /// later Initialize call, in edit mode and play mode. Later steps read settings loaded by
        /// earlier ones, so the order below matters.
        /// </summary>
        private void Init(MakinomProjectAsset project)
        {            
            // re-register
            ClearRegisters();

            // create cache for data
            this.dataCache = new DataHandlerCache();

            // Replaced on every Init, in both modes.
            this.securityHandler = new SecurityHandler();

            // Prepare instance
            if (Application.isPlaying)
            {
                // The component only exists in play mode and survives reloads. In the editor
                // Handler stays null, which makes StartCoroutine return null.
                if (makinomHandler == null)
                {
                    makinomHandler = MakinomHandler.Create(this);
                }
            }

            // then reflection
            if (this.typeHandler == null)
            {
                // Kept across reloads once set.
                this.typeHandler = ReflectionTypeHandler.Instance;
            }

            // create new dataHandler
            this.dataHandler = DataHandler.Initialize(project);

            // now make sure Data is loaded.
            this.dataHandler.LoadData();

            // clear always the HUD and UI-Canvases
            HUDs.Clear();
            UILayouts.Clear();

            // prepare UI
            if (uiHandler != null)
            {
                // The previous UI handler is cleared before being dropped. The replacement is
                // always created anew from the UI-System settings of the data loaded above.
                uiHandler.ClearInstance();
            }
            uiHandler = UISystem.settings.CreateHandler();
            // Init runs in both modes; Register only happens later in play mode, after the tick
            // hooks exist.
            uiHandler.Init();

            // prepare Control and change
            if (controlHandler == null)
            {
                // The control handler object is kept across reloads and only cleared, so
                // references to it obtained earlier stay valid.
                controlHandler = new ControlHandler();
            }
            else
            {
                controlHandler.Clear();
            }

            // init game when playing
            if (Application.isPlaying)
            {
                // Input keys are cleared here and initialized again further down, after game
                // states and global machines are set up.
                InputKeys.Clear();
                GameSettings.assetSettings.LoadAssetBundles();

                if (makinomHandler != null)
                {
                    // Registers the handler's own GameObject as a game-wide control; skipped when
                    // the component does not exist.
                    GameControls.controlSettings.Add(makinomHandler.gameObject,
                        ControlPlaceType.Game);
                }

                // prepare save-game handling
                saveGameHandler = new SaveGameHandler();

                // prepare fade handling
                fadeHandler = new FadeHandler();

                // prepare audio handling
                audioHandler = new AudioHandler();
                this.audioHandler.Init();

                // prepare game handler
                if (gameHandler != null)
                {
                    gameHandler.Clear(false, false);
                }

                // create a game handler instance.
                gameHandler = GameHandler.Instance;
                // The language is assigned only after Init.
                gameHandler.Init();

                // get initial language
                this.gameHandler.Language = Languages.GetInitialLanguage();

                // create a pooling instance for gameObjects.
                this.poolingHandler = PoolingHandler.Instance;

                // prepare machine handler
                this.machineHandler = MachineHandler.Instance;
                // Only ever switched on here; with the setting off, a reload leaves IsDebugging as
                // it was.
                if (Application.isEditor && EditorSettings.schematicAutoDebug)
                {
                    this.machineHandler.IsDebugging = true;
                }

                // set initial game states
                GameStates.SetInitialStates();

                // init global machines for game
                GlobalMachines.InitGlobalMachines();

                // Runs after the initial game states and global machines are set.
                InputKeys.Init();

                // prepare prefab-savers
                PrefabSavers.Init();

                // prepare update handling events:

                this.Tick += audioHandler.Tick;
                // Multicast delegates run in the order they were added, so this list is the
                // per-frame order. It runs audio, mouse position, input keys, game, fade, global
                // machines and update machines, then UI and control last. The mouse position is
                // therefore refreshed before every later handler in the chain.
                this.Tick += controlHandler.UpdateMousePosition;
                this.Tick += InputKeys.Tick;
                this.Tick += gameHandler.Tick;
                this.Tick += fadeHandler.Tick;
                this.Tick += GlobalMachines.Tick;
                this.Tick += MachineHandler.UpdateMachines.Tick;
                // Late and fixed ticks have separate chains; the late fixed chain only carries
                // input keys.
                this.LateTick += MachineHandler.LateUpdateMachines.Tick;
                this.FixedTick += InputKeys.FixedTick;
                this.FixedTick += MachineHandler.FixedUpdateMachines.Tick;
                this.LateFixedTick += InputKeys.LateFixedTick;

                // prepare ui-ticks the last update so all machines were able to override ui-values in the check before
                this.Tick += uiHandler.Tick;
                // Any Tick handler added after this point runs after control, so control is last
                // only among the built-in hooks.
                this.Tick += controlHandler.Tick; // be sure control is last.

                // register ui
                uiHandler.Register();

                // make sure the active scene is loaded
                gameHandler.LoadAllActiveScenes();

                // prepare scene loading events:
                // 1st call: after gamehandler so data is fresh
                // 2nd call: after pooling so objects are pooled
                this.SceneLoaded += gameHandler.SceneLoaded;
                // The game handler listens to both scene events. For the active scene it is called
                // twice: first by SceneLoaded, then by SceneNameLoaded with the name.
                this.SceneNameLoaded += gameHandler.SceneLoaded;
                // Added after the game handler, so pooling runs once the game handler has handled
                // the scene.
                this.SceneLoaded += poolingHandler.SceneLoaded;

                // scene handling
                Control.SceneChangeInfo += GlobalMachines.SceneChangeMachines;

                // Set before the plugins run, so a later reload still unsubscribes the hooks above
                // even if plugin initialization throws.
                isRegistered = true;
                
                // Now load and init plugins
                Plugins.OnInitialize();
                // Plugins are initialized and registered only after every built-in hook is in
                // place.
                Plugins.Register();
            }
            else
            {
                // clear gameHandler non-static data
                if (gameHandler == null)
                {
                    // In edit mode the game handler is created once and cleared on later reloads.
                    // No tick or scene hooks are added, so isRegistered stays false.
                    gameHandler = GameHandler.Instance;
                    gameHandler.Init();
                }
                else
                {
                    gameHandler.Clear(false, false);
                }

                // set editor data
                gameHandler.SetLanguageEditor();
            }

            // Initialize extension
            for (int i = 0; i < DataHandler.Extensions.Count; i++)
            {
                // Runs in both modes, and after the plugins when playing. An exception here stops
                // the remaining extensions and the rest of Init.
                DataHandler.Extensions[i].Initialize();
            }

            // Game-state auto changes are registered last, after every handler and extension is
            // set up.
            if (Application.isPlaying)
            {
                // GameState auto changes.
                GameStates.RegisterAutoChanges();
            }
        }

        /// <summary>
        /// Clears all variables, controls, UI Elements.
        /// </summary>
        /// <param name="control">Set to true to clear the control as well.</param>
        /// <param name="initVariables">True to init variables without any specially set variable handlers to overwrite them.</param>
        /// <param name="clearVariables"></param>
        public static void Clear(bool control, bool initVariables, bool clearVariables)
        {
            // The Game getter creates and initializes a missing game handler before it is cleared.
            Game.Clear(initVariables, clearVariables);
            UI.ClearNotifications();
            UI.CloseAllFlyingTexts();
            // Control is only cleared on request; the notification and flying-text steps always
            // run.
            if (control)
            {
                Control.Clear();
            }

            // Call registered clear extensions.
            for (int i = 0; i < MakiExtensionCalls.Game_Clear.Count; i++)
            {
                // Add-on clear hooks run after the built-in clearing, in registration order,
                // whatever flags were passed.
                MakiExtensionCalls.Game_Clear[i]();
            }
        }

        #region "ticks"

        /// <summary>
        /// This event is fired before an update loop.
        /// </summary>
        public event UpdateTick Tick
        {
            // Plain delegate combination with no locking. Adding the same handler twice calls it
            // twice per fire, and removing it takes out one occurrence.
            add { tickHandler += value; }
            remove { tickHandler -= value; }
        }

        /// <summary>
        /// This event is fired before a late update loop.
        /// </summary>
        public event UpdateTick LateTick
        {
            add { lateTickHandler += value; }
            remove { lateTickHandler -= value; }
        }

        /// <summary>
        /// This event is fired before a fixed update loop.
        /// </summary>
        public event UpdateTick FixedTick
        {
            add { fixedTickHandler += value; }
            remove { fixedTickHandler -= value; }
        }

        /// <summary>
        /// This event is fired before a late fixed update loop.
        /// </summary>
        public event UpdateTick LateFixedTick
        {
            add { lateFixedTickHandler += value; }
            remove { lateFixedTickHandler -= value; }
        }

        /// <summary>
        /// This event is fired after a scene has been loaded. The scene becomes the active scene.
        /// </summary>
        public event UpdateTick SceneLoaded
        {
            add { sceneLoadedHandler += value; }
            remove { sceneLoadedHandler -= value; }
        }

        /// <summary>
        /// This event is fired after any scene has been loaded.
        /// </summary>
        public event SceneLoaded SceneNameLoaded
        {
            add { sceneNameLoadedHandler += value; }
            remove { sceneNameLoadedHandler -= value; }
        }

        /// <summary>
        /// This event is fired if the application is quitting.
        /// </summary>
        public event Notify ApplicationQuit
        {
            add { applicationQuitHandler += value; }
            remove { applicationQuitHandler -= value; }
        }

        #endregion

        #region "manager"

        /// <summary>
        /// Returns the initialized game handler.
        /// </summary>
        public static GameHandler Game
        {
            get
            {
                // Goes through Instance, so the singleton is created when missing. A missing game
                // handler is created and initialized on demand.
                if (Instance.gameHandler == null)
                {
                    instance.gameHandler = GameHandler.Instance;
                    instance.gameHandler.Init();
                }
                return instance.gameHandler;
            }
        }

        /// <summary>
        /// Returns the initialized UI handler.
        /// </summary>
        public static UI.BaseUIHandler UI { get { return Instance.uiHandler; } }

        /// <summary>
        /// Returns the initialized control handler.
        /// </summary>
        public static ControlHandler Control { get { return Instance.controlHandler; } }

        /// <summary>
        /// Returns the initialized save-game handler.
        /// </summary>
        public static SaveGameHandler SaveGame
        {
            // Null until a play-mode Init creates it. The setter lets another handler take its
            // place until the next play-mode Init replaces it again.
            get { return Instance.saveGameHandler; }
            set { Instance.saveGameHandler = value; }
        }

        /// <summary>
        /// Returns the initialized pooling handler.
        /// </summary>
        public static PoolingHandler Pooling
        {
            get
            {
                // Pooling and MachineHandler are filled on first access, so they are usable
                // without a play-mode Init; Audio, Fade and SaveGame are not.
                if (Instance.poolingHandler == null)
                {
                    Instance.poolingHandler = PoolingHandler.Instance;
                }
                return Instance.poolingHandler;
            }
        }

        /// <summary>
        /// Returns the initialized machine handler.
        /// </summary>
        public static MachineHandler MachineHandler
        {
            get
            {
                if (Instance.machineHandler == null)
                {
                    Instance.machineHandler = VeldaRia.Makinom.MachineHandler.Instance;
                }
                return Instance.machineHandler;
            }
        }

        /// <summary>
        /// Returns the audio handler.
        /// </summary>
        public static AudioHandler Audio { get { return Instance.audioHandler; } }

        /// <summary>
        /// Returns the security check handler or null if not initialized.
        /// </summary>
        public static ISecurityHandler SecurityHandler { get { return Instance.securityHandler; } }

        /// <summary>
        /// Returns the makinom handler component or null.
        /// Will be null in editor environment, you might need to check this if you use it in editor.
        /// </summary>
        public static MakinomHandler Handler { get { return Instance.makinomHandler; } }

        /// <summary>
        /// Returns the reflection type handler to get .NET runtime-types.
        /// </summary>
        public static ReflectionTypeHandler ReflectionHandler { get { return Instance.typeHandler; } }
        
        /// <summary>
        /// Returns the fade handler to control screen fading over UI.
        /// </summary>
        public static FadeHandler Fade { get { return Instance.fadeHandler; } }

        /// <summary>
        /// Starts a co-routine within the MakinomHandler.
        /// This way, a co-routine can be started outside of a monobehaviour-class instance
        /// and is still required to run, even with not being handled by it.
        /// </summary>
        /// <param name="coroutine"></param>
        public static Coroutine StartCoroutine(System.Collections.IEnumerator coroutine)
        {
            // Returns null when there is no MakinomHandler, as in the editor, so callers cannot
            // assume the coroutine started.
            if (Handler != null)
            {
                return Handler.StartCoroutine(coroutine);
            }
            return null;
        }

        /// <summary>
        /// Stops a co-routine within the MakinomHandler.
        /// </summary>
        /// <param name="coroutine"></param>
        public static void StopCoroutine(Coroutine coroutine)
        {
            // Does nothing without a handler.
            if (Handler != null)
            {
                Handler.StopCoroutine(coroutine);
            }
        }

        #endregion

        #region "fire events"

        /// <summary>
        /// The UI matrix check runs before the Tick chain, even when nothing is subscribed. It
        /// relies on the UI handler that Init always sets.
        /// </summary>
        public void FireTick()
        {
            // check ui matrices each tick to avoid blocked control loss
            this.uiHandler.CheckUpdateUIMatrices();

            if (this.tickHandler != null)
            {
                this.tickHandler();
            }
        }

        public void FireLateTick()
        {
            if (this.lateTickHandler != null)
            {
                this.lateTickHandler();
            }
        }

        public void FireFixedTick()
        {
            if (this.fixedTickHandler != null)
            {
                this.fixedTickHandler();
            }
        }

        public void FireLateFixedTick()
        {
            if (this.lateFixedTickHandler != null)
            {
                this.lateFixedTickHandler();
            }
        }

        public void FireApplicationQuit()
        {
            if (this.applicationQuitHandler != null)
            {
                this.applicationQuitHandler();
            }
        }

        /// <summary>
        /// Fires the scene specific events and SceneLoaded if it is the active scene.
        /// </summary>
        /// <param name="sceneName"></param>
        public void OnSceneLoaded(string sceneName, bool isActiveScene)
        {
            // For the active scene the parameterless SceneLoaded fires first. SceneNameLoaded then
            // fires for every scene, the active one included.
            if (isActiveScene)
            {
                // Fire active scene events
                this.FireSceneLoaded();
            }
            if (this.sceneNameLoadedHandler != null)
            {
                this.sceneNameLoadedHandler(sceneName);
            }
        }


        public void FireSceneLoaded()
        {
            if (sceneLoadedHandler != null)
            {
                sceneLoadedHandler();
            }
        }

        #endregion

        #region "cache"

        /// <summary>
        /// Grants access to the data container.
        /// </summary>
        public static DataHandler Data { get { return Instance.dataHandler; } }

        /// <summary>
        /// Returns the settings for editor-only handling.
        /// </summary>
        public static EditorSettings EditorSettings { get { return Instance.dataCache.EditorSettings; } }

        /// <summary>
        /// Returns the backup settings.
        /// </summary>
        public static BackupSettings Backups { get { return Instance.dataCache.Backups; } }

        /// <summary>
        /// Returns the settings for plugins.
        /// </summary>
        public static PluginsSettings Plugins { get { return Instance.dataCache.Plugins; } }

        /// <summary>
        /// Returns the settings for the game-states.
        /// </summary>
        public static GameStatesSettings GameStates { get { return Instance.dataCache.GameStates; } }

        /// <summary>
        /// Returns the settings for languages.
        /// </summary>
        public static LanguagesSettings Languages { get { return Instance.dataCache.Languages; } }

        /// <summary>
        /// Returns the settings for input keys.
        /// </summary>
        public static InputKeysSettings InputKeys { get { return Instance.dataCache.InputKeys; } }

        /// <summary>
        /// Returns the settings for the game.
        /// </summary>
        public static GameSettings GameSettings { get { return Instance.dataCache.GameSettings; } }

        /// <summary>
        /// Returns the settings for game controls.
        /// </summary>
        public static GameControlsSettings GameControls { get { return Instance.dataCache.GameControls; } }

        /// <summary>
        /// Returns the music clips settings.
        /// </summary>
        public static MusicClipsSettings MusicClips { get { return Instance.dataCache.MusicClips; } }

        /// <summary>
        /// Returns the settings for global machines.
        /// </summary>
        public static GlobalMachinesSettings GlobalMachines { get { return Instance.dataCache.GlobalMachines; } }

        /// <summary>
        /// Returns the settings for prefabsavers.
        /// </summary>
        public static PrefabSaversSettings PrefabSavers { get { return Instance.dataCache.PrefabSavers; } }

        /// <summary>
        /// Returns the settings for scene connections.
        /// </summary>
        public static SceneConnectionsSettings SceneConnections { get { return Instance.dataCache.SceneConnections; } }

        /// <summary>
        /// Returns the settings for UI Layers.
        /// </summary>
        public static UILayersSettings UILayers { get { return Instance.dataCache.UILayers; } }

        /// <summary>
        /// Returns the settings for UI Layouts.
        /// </summary>
        public static UILayoutsSettings UILayouts { get { return Instance.dataCache.UILayouts; } }

        /// <summary>
        /// Returns the settings for UI Boxes.
        /// </summary>
        public static UIBoxesSettings UIBoxes { get { return Instance.dataCache.UIBoxes; } }

        /// <summary>
        /// Returns the settings for save-game.
        /// </summary>
        public static SaveGameSettings SaveGameSettings { get { return Instance.dataCache.SaveGameSettings; } }

        /// <summary>
        /// Returns the settings for the UI-System.
        /// </summary>
        public static UISystemSettings UISystem { get { return Instance.dataCache.UISystem; } }

        /// <summary>
        /// Returns the settings for UI.
        /// </summary>
        public static UISettings UISettings { get { return Instance.dataCache.UISettings; } }

        /// <summary>
        /// Returns the settings for the code-settings for texts.
        /// </summary>
        public static TextCodeSettings TextCodes { get { return Instance.dataCache.TextCodes; } }

        /// <summary>
        /// Returns the settings for HUDs.
        /// </summary>
        public static HUDsSettings HUDs { get { return Instance.dataCache.HUDs; } }

        #endregion

        #endregion
    }
}
