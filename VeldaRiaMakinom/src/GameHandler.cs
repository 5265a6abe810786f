/*
 * Holds the runtime state of a game as one lazily created shared instance: pause, time-pause and
 * freeze counters, stacks of game and Unity time scales, game time, language, text speed, save
 * confirmation, per-object variables and selected data, and grids keyed by string. Init builds the
 * handler objects, reads stored options from PlayerPrefs while playing, and ends by calling Clear,
 * which empties the handlers and puts counters and time scales back to their starting values. Each
 * Tick adds unscaled frame time to the game time unless time is paused, then ticks interactions
 * and timers. Running switches fire the start or stop notification, and NewGame and StopGame drive
 * that switch. SaveGame writes the state into a DataObject under fixed keys, and LoadGame reads
 * the same keys back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Central game state container. Manages variables, time, camera, language, pause/freeze,
    /// scene tracking, interactions, timers, grids, and all other runtime game state.
    /// </summary>
    public class GameHandler : ISaveData
    {
        // -------------------------------------------------------
        //	Initiation
        // -------------------------------------------------------

        private static GameHandler instance;

        /// <summary>
        /// 	Initiate the Singleton instance.
        /// </summary>
        private static object instanceLock = new object();
        /// <summary>
        /// Private, so instances come only from the Instance getter. The constructor stores itself
        /// as the shared instance. If one already exists, it logs an error and the new object is
        /// not stored.
        /// </summary>
        private GameHandler()
        {
            if (instance != null)
            {
                Debug.LogError("You can't create two instances of GameHandler!");
            }
            else
            {
                instance = this;
            }
        }
        /// <summary>The singleton GameHandler instance. Created on first access.</summary>
        public static GameHandler Instance
        {
            get
            {
                // Double-checked locking. The outer check skips the lock once an instance exists.
                // The inner check stops a thread that waited on the lock from building a second
                // instance after another thread has already made one.
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            // The result of new is not kept here because the constructor assigns
                            // the static field itself.
                            new GameHandler();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// 	Clear tempory data from our handlers.
        /// </summary>
        public void Clear(bool initVariables, bool clearVariables)
        {
            // Variables are cleared and initialised only in play mode. Outside play mode, only the
            // handlers, counters, time scales, input keys and HUDs below are reset.
            if (Application.isPlaying)
            {
                if (clearVariables)
                {
                    // Clears the global variables, every per-object variable handler, the global
                    // selected data and every per-object selected data.
                    variableHandler.Clear();
                    objectVariables.Clear();
                    selectedData.Clear();
                    objectSelectedData.Clear();
                }
                
                if (initVariables)
                {
                    // Runs after the clear above, so the configured initial variables are applied
                    // to an emptied handler and are not wiped by it.
                    Maki.GameSettings.initialVariables.SetVariables(variableHandler, new DataCall(null));
                }
            }

            // Null checks are needed because Init creates these handlers only while the
            // application is playing.
            if (interactionHandler != null)
            {
                interactionHandler.Clear();
            }

            if (playerHandler != null)
            {
                playerHandler.Clear();
            }

            if (timersHandler != null)
            {
                timersHandler.Clear();
            }

            if (sceneHandler != null)
            {
                sceneHandler.Clear();
            }

            // Time.timeScale is set directly rather than through UnityTimeScale, so nothing is
            // pushed onto the stack that was just emptied.
            timeScaleStack.Clear();
            unityTimeScaleStack.Clear();

            gameTime = 0f;
            // The counters are set straight to zero, so no paused or unpaused notification fires
            // here and control blocking is not changed through PauseGame.
            pauseGame = 0;
            pauseTime = 0;
            timeScale = 1;
            Time.timeScale = 1;

            freezeCount = 0;

            // Unblocks every input key. Null HUD entries are skipped, and every other HUD is
            // unblocked and given its starting toggle state again.
            for (int i = 0; i < Maki.InputKeys.Count; i++)
            {
                Maki.InputKeys.Get(i).Blocked = false;
            }

            for (int l = 0; l < Maki.HUDs.Count; l++)
            {
                var s = Maki.HUDs.Get(l);
                if (s != null)
                {
                    s.Blocked = false;
                    s.SetInitialToggleState();
                }
            }
        }

        /// <summary>
        /// 	Initiate our handlers.
        /// </summary>
        public void Init()
        {
            if (variableHandler == null)
            {
                variableHandler = new VariableHandler();
            }
            else
            {
                variableHandler.Clear();
                variableHandler.Changed -= sceneHandler.MarkNavigationMarkerRecalculation;
            }

            if (selectedData == null)
            {
                selectedData = new SelectedDataHandler();
            }
            else
            {
                selectedData.Clear();
            }

            // The scene handler is created in and out of play mode. The handlers inside the
            // Application.isPlaying block are created only while playing.
            if (sceneHandler == null)
            {
                sceneHandler = new SceneHandler();
            }

            if (Application.isPlaying)
            {
                // Every variable change marks the navigation markers for recalculation.
                variableHandler.Changed += sceneHandler.MarkNavigationMarkerRecalculation;

                if (interactionHandler == null)
                {
                    interactionHandler = new InteractionHandler();
                }

                if (playerHandler == null)
                {
                    playerHandler = new PlayerHandler();
                }

                if (timersHandler == null)
                {
                    timersHandler = new TimersHandler();
                }

                // The text speed is read from PlayerPrefs only when storing that option is
                // enabled. Otherwise, or when no value is stored, it starts at 1.
                if (Maki.SaveGameSettings.storeOptionTextSpeed)
                {
                    if (PlayerPrefs.HasKey("textSpeed"))
                    {
                        textSpeed = PlayerPrefs.GetInt("textSpeed");
                    }
                    else
                    {
                        textSpeed = 1;
                    }
                }
                else
                {
                    textSpeed = 1;
                }

                if (Maki.SaveGameSettings.storeSaveConfirmation)
                {
                    if (PlayerPrefs.HasKey("saveConfirmation"))
                    {
                        // The value is stored as an int. Only 1 reads as true, so any other stored
                        // number gives false.
                        saveConfirmation = PlayerPrefs.GetInt("saveConfirmation") == 1;
                    }
                    else
                    {
                        saveConfirmation = Maki.SaveGameSettings.saveMenu.saveConfirmationDefault;
                    }
                }
                else
                {
                    saveConfirmation = Maki.SaveGameSettings.saveMenu.saveConfirmationDefault;
                }
            }

            // Called last, so the clear also reaches the handlers created above and applies the
            // initial variables.
            Clear(true, true);
        }

        // -------------------------------------------------------
        //	Game Running
        // -------------------------------------------------------

        /// <summary>
        /// 	Is our game running?
        /// </summary>
        bool gameRunning = false;

        /// <summary>
        /// 	Get/set if our game is running.
        /// </summary>
        public bool Running
        {
            get
            {
                return gameRunning;
            }
            set
            {
                // Acts only on a real change. Assigning the current value fires no notification
                // and does not register the camera again.
                if (gameRunning != value)
                {
                    gameRunning = value;

                    // The notifications run after the field is updated, so subscribers that read
                    // Running see the new value.
                    if (gameRunning)
                    {
                        if (startGameHandler != null)
                        {
                            startGameHandler();
                        }
                    }
                    else
                    {
                        if (stopGameHandler != null)
                        {
                            stopGameHandler();
                        }
                    }

                    // Reading Camera may look up a camera and fill the field, so mainCamera is set
                    // when the registration uses it. The camera is registered with the control
                    // settings on both start and stop.
                    if (Camera != null)
                    {
                        Maki.GameControls.controlSettings.Add(mainCamera.gameObject, ControlPlaceType.Camera);
                    }
                }
            }
        }

        // -------------------------------------------------------
        //	Camera
        // -------------------------------------------------------

        /// <summary>
        /// 	Our main camera.
        /// </summary>
        UnityEngine.Camera mainCamera;

        /// <summary>
        /// 	Get/set our main camera.
        /// </summary>
        public UnityEngine.Camera Camera
        {
            // The UI is notified only when a lookup finds a camera. While none exists, every read
            // searches again.
            get
            {
                // Falls back to the first of all cameras when none is tagged as main. The UI is
                // told about the camera when a lookup finds one; the UI reads this getter, so
                // telling it of none would look again without end.
                if (mainCamera == null)
                {
                    mainCamera = UnityEngine.Camera.main;
                    if (mainCamera == null && UnityEngine.Camera.allCamerasCount > 0)
                    {
                        mainCamera = UnityEngine.Camera.allCameras[0];
                    }

                    if (mainCamera != null)
                    {
                        Maki.UI.CameraUpdated();
                    }
                }

                return mainCamera;
            }
            set
            {
                // The UI is notified only on a real change, including a change to null. After null
                // is set, the next read searches for a camera again.
                if (mainCamera != value)
                {
                    mainCamera = value;
                    Maki.UI.CameraUpdated();
                }
            }
        }

        // -------------------------------------------------------
        //	Language
        // -------------------------------------------------------

        /// <summary>
        /// 	Our current language.
        /// </summary>
        Language currentLanguage;

        /// <summary>
        /// 	Get/set the current language.
        /// </summary>
        public Language Language
        {
            get
            {
                return currentLanguage;
            }
            set
            {
                // A null value is replaced with the language at index 0. The GUID is stored in
                // PlayerPrefs only when that option is enabled, and save files and UI are
                // refreshed on every change.
                if (currentLanguage != value)
                {
                    currentLanguage = value;

                    if (currentLanguage == null)
                    {
                        currentLanguage = Maki.Languages.Get(0);
                    }
                    
                    if (Maki.SaveGameSettings.storeOptionLanguage)
                    {
                        PlayerPrefs.SetString("languageGUID", currentLanguage.GUID);
                    }

                    Maki.SaveGame.FilesChanged();
                    Maki.UI.RequestRefresh();
                }
            }
        }

        /// <summary>
        /// 	Set the language to the editor language.
        /// </summary>
        public void SetLanguageEditor()
        {
            // Writes the field directly, bypassing the setter, so no PlayerPrefs write, save file
            // notification or UI refresh happens.
            currentLanguage = Maki.Languages.Get(0);
        }

        // -------------------------------------------------------
        //	Save Game
        // -------------------------------------------------------

        /// <summary>
        /// 	Auto Save Slot
        /// </summary>
        int autoSaveSlot = 0;

        /// <summary>
        /// 	Get/set the auto save slot.
        /// </summary>
        public int AutoSaveSlot
        {
            get
            {
                return autoSaveSlot;
            }
            set
            {
                autoSaveSlot = value;
            }
        }

        /// <summary>
        /// 	Texy speed
        /// </summary>
        int textSpeed = 1;

        /// <summary>
        /// 	Gets/Sets the text speed
        /// </summary>
        public int TextSpeed
        {
            get
            {
                return textSpeed;
            }
            set
            {
                // The comparison happens before clamping. For example, setting -3 while the speed
                // is 0 still assigns, clamps to 0 and writes 0 to PlayerPrefs. Negative values
                // become 0, and there is no upper bound.
                if (textSpeed != value)
                {
                    textSpeed = value;
                    if (textSpeed < 0)
                    {
                        textSpeed = 0;
                    }
                    
                    if (Maki.SaveGameSettings.storeOptionTextSpeed)
                    {
                        PlayerPrefs.SetInt("textSpeed", textSpeed);
                    }
                }
            }
        }

        /// <summary>
        /// Starts as true. In play mode, Init replaces it with the stored value or the save menu
        /// default.
        /// </summary>
        bool saveConfirmation = true;
        
        /// <summary>
        /// Get/set if save confirmation will be shown when saving game.
        /// </summary>
        public bool SaveConfirmation
        {
            get
            {
                return saveConfirmation;
            }
            set
            {
                if (saveConfirmation != value)
                {
                    saveConfirmation = value;
                    
                    if (Maki.SaveGameSettings.storeSaveConfirmation)
                    {
                        // Stored as 1 or 0, matching the read in Init.
                        PlayerPrefs.SetInt("saveConfirmation", saveConfirmation ? 1 : 0);
                    }
                }
            }
        }

        // -------------------------------------------------------
        //	Pause Game
        // -------------------------------------------------------

        /// <summary>
        /// 	Count the number of pauses
        /// </summary>
        int pauseGame = 0;

        /// <summary>
        /// 	Set/remove a pause in the game.
        /// </summary>
        public void PauseGame(bool pause, bool setPauseTime, bool setFreezePause)
        {
            // Pausing is counted, so the game stays paused while any pause request is left. For
            // example, pause, pause, unpause leaves the count at 1 with no event on the last call.
            // Control blocking and the paused and unpaused notifications happen only when the
            // count moves between zero and above zero.
            bool wasPaused = Paused;

            // Surplus unpauses clamp at zero, so a later pause still takes effect at once.
            pauseGame += pause ? 1 : -1;
            if (pauseGame < 0)
            {
                pauseGame = 0;
            }

            if (wasPaused != Paused)
            {
                Maki.Control.SetBlockControl(Paused ? 1 : -1, true);

                if (Paused)
                {
                    if (gamePausedHandler != null)
                    {
                        gamePausedHandler();
                    }
                }
                else
                {
                    if (gameUnpausedHandler != null)
                    {
                        gameUnpausedHandler();
                    }
                }
            }
            
            // The time pause and the freeze are separate counters that move in the same direction
            // as the pause. A caller has to pass the same flags when unpausing to keep them
            // balanced.
            if (setPauseTime)
            {
                PauseTime(pause);
            }
            if (setFreezePause)
            {
                FreezeTime(pause);
            }

            // The pause-by-key flag is cleared whenever no game pause is left, even on a call that
            // removed a pause from a count that was already zero.
            if (!Paused)
            {
                Maki.Control.PausedByKey = false;
            }
        }

        /// <summary>
        /// 	Returns true if the game is paused
        /// </summary>
        public bool Paused
        {
            get
            {
                return pauseGame > 0;
            }
        }

        /// <summary>
        /// Number of open freeze requests. While it is above zero, TimeScale reads as 0 and the
        /// Unity time scale is held at 0.
        /// </summary>
        int freezeCount = 0;

        /// <summary>
        /// 	Toggle freezing of the game.
        /// </summary>
        public void FreezeTime(bool freeze)
        {
            // Example: with Time.timeScale at 1, freeze pushes 1 and sets 0. A second freeze
            // changes nothing because the setter pushes only on a change. The first unfreeze
            // leaves the count at 1 and sets 0 again, which is a no-op. The second unfreeze
            // reaches 0 and pops 1 back.
            freezeCount += freeze ? 1 : -1;
            
            if (freezeCount < 0)
            {
                freezeCount = 0;
            }

            if (freezeCount > 0)
            {
                UnityTimeScale = 0;
            }
            else
            {
                // Any call that leaves the count at zero pops one Unity time scale, if the stack
                // holds one. Extra unfreezes therefore pop scales pushed through UnityTimeScale.
                ResetUnityTimeScale();
            }
        }
        
        // -------------------------------------------------------
        //	Game Time
        // -------------------------------------------------------

        /// <summary>
        /// 	Count the number of pauses
        /// </summary>
        int pauseTime = 0;

        /// <summary>
        /// 	Pause the time of the game.
        /// </summary>
        public void PauseTime(bool pause)
        {
            // Counts requests to stop the game clock. Tick adds no time while the count is above
            // zero, and surplus releases clamp at zero.
            pauseTime += pause ? 1 : -1;
            if (pauseTime < 0)
            {
                pauseTime = 0;
            }
        }

        /// <summary>
        /// 	Returns true if the game time is paused
        /// </summary>
        public bool TimePaused
        {
            get
            {
                return pauseTime > 0;
            }
        }

        /// <summary>
        /// 	The time of the game (in seconds).
        /// </summary>
        float gameTime = 0f;

        /// <summary>
        /// 	Get/set the game time.
        /// </summary>
        public float GameTime
        {
            get
            {
                return gameTime;
            }
            set
            {
                gameTime = value;
            }
        }

        /// <summary>
        /// 	Get the game time as a string.
        /// </summary>
        public string GetTimeString()
        {
            return GetTimeString(gameTime);
        }
        /// <summary>
        /// 	Get a game time as a string.
        /// </summary>
        public string GetTimeString(float t)
        {
            // The time is split into whole hours, minutes and seconds, with fractions dropped.
            // Example: 3725.9 gives 1 hour, 125.9 left, 2 minutes, 5.9 left, 5 seconds, so
            // "1:02:05". Hours are neither padded nor wrapped at 24.
            int hours = (int)(t / 3600f);
            t -= hours * 3600;
            int minutes = (int)(t / 60f);
            t -= minutes * 60;
            int seconds = (int)(t);

            string timeString = hours.ToString() + ":";
            if (minutes < 10)
            {
                timeString += "0";
            }
            timeString += minutes.ToString() + ":";
            if (seconds < 10)
            {
                timeString += "0";
            }
            timeString += seconds.ToString();
            return timeString;
        }

        /// <summary>
        /// 	The time scale.
        /// </summary>
        float timeScale = 1f;

        /// <summary>
        /// 	The stack with different time scales.
        /// </summary>
        Stack<float> timeScaleStack = new Stack<float>();

        /// <summary>
        /// 	Get/Set the time scale of the game.
        /// </summary>
        public float TimeScale
        {
            get
            {
                // Reads 0 while frozen but keeps the stored scale, so the previous value returns
                // when the freeze ends.
                return freezeCount > 0 ? 0 : timeScale;
            }
            set
            {
                // The previous scale is pushed on each real change so ResetTimeScale can step
                // back. Example: 1 then 0.5 then 2 pushes 1 and 0.5, and two resets give 0.5 then
                // 1. Setting an equal value pushes nothing, so a matching reset would pop an older
                // value.
                if (timeScale != value)
                {
                    timeScaleStack.Push(timeScale);
                    timeScale = value;
                    // Negative values are stored as 0. The value pushed is still the old scale.
                    if (timeScale < 0f)
                    {
                        timeScale = 0f;
                    }
                }
            }
        }

        /// <summary>
        /// 	Return to the previous time scale.
        /// </summary>
        public void ResetTimeScale()
        {
            // With an empty stack the scale stays as it is.
            if (timeScaleStack.Count > 0)
            {
                timeScale = timeScaleStack.Pop();
            }
        }

        /// <summary>
        /// 	The stack with different unity time scales.
        /// </summary>
        Stack<float> unityTimeScaleStack = new Stack<float>();

        /// <summary>
        /// 	The unity time scale.
        /// </summary>
        public float UnityTimeScale
        {
            get
            {
                return UnityEngine.Time.timeScale;
            }
            set
            {
                // Shares its stack with FreezeTime, so pushes from both are undone in last-in,
                // first-out order by ResetUnityTimeScale.
                if (Time.timeScale != value)
                {
                    unityTimeScaleStack.Push(Time.timeScale);
                    Time.timeScale = value;
                }
            }
        }

        /// <summary>
        /// 	Return to the previous unity time scale.
        /// </summary>
        public void ResetUnityTimeScale()
        {
            if (unityTimeScaleStack.Count > 0)
            {
                Time.timeScale = unityTimeScaleStack.Pop();
            }
        }

        /// <summary>
        /// 	Get the delta time (based on the game time scale)
        /// </summary>
        public float DeltaTime
        {
            get
            {
                // Unity's deltaTime is already scaled by Time.timeScale, and the game scale is
                // applied on top. Both give 0 while frozen.
                return Time.deltaTime * TimeScale;
            }
        }

        /// <summary>
        /// 	Get the delta time independent of the game time scale.
        /// </summary>
        public float GetUnscaledDeltaTime()
        {
            return Time.unscaledDeltaTime;
        }

        // -------------------------------------------------------
        //	Start new game
        // -------------------------------------------------------

        /// <summary>
        /// 	Start a new game.
        /// </summary>
        public void NewGame(bool initVariables, bool fromGameStarter)
        {
            // Clears with initVariables passed for both the init and clear flags, resets game
            // states and informs plugins before Running turns true. The start notification
            // therefore sees a cleared state.
            Maki.Clear(false, initVariables, initVariables);
            Maki.GameStates.ResetInitialStates();
            Maki.Plugins.OnNewGame();

            Running = true;

            // Extension callbacks run after Running is true and receive whether the call came from
            // the game starter.
            for (int i = 0; i < MakiExtensionCalls.GameHandler_NewGame.Count; i++)
            {
                MakiExtensionCalls.GameHandler_NewGame[i](fromGameStarter);
            }

            // LoadAllActiveScenes does nothing unless Running is true, which is why it comes after
            // the assignment above. It is skipped while a scene change is under way, unless the
            // call came from the game starter.
            if (fromGameStarter || !Maki.Control.ChangingScene)
            {
                LoadAllActiveScenes();
            }
        }

        /// <summary>
        /// 	Notification when game started.
        /// </summary>
        Notify startGameHandler;
        /// <summary>
        /// 	Catch the StartGameCalled event.
        /// </summary>
        public event Notify StartGameCalled
        {
            add
            {
                // The delegate is kept in a private field so this class can invoke it. It is null
                // when nothing is subscribed, hence the null checks before each call.
                startGameHandler += value;
            }
            remove
            {
                startGameHandler -= value;
            }
        }

        // -------------------------------------------------------
        //	Stop game
        // -------------------------------------------------------

        /// <summary>
        /// 	Stop the game.
        /// </summary>
        public void StopGame(bool initVariables)
        {
            // Global machines are stopped before the clear, and Running is set false last. The
            // stop notification therefore fires after the state has been cleared.
            Maki.GlobalMachines.StopAll();
            Maki.Clear(true, initVariables, initVariables);
            Running = false;
        }

        /// <summary>
        /// 	Notification when game stopped.
        /// </summary>
        Notify stopGameHandler;
        /// <summary>
        /// 	Catch the StopGameCalled event.
        /// </summary>
        public event Notify StopGameCalled
        {
            add
            {
                stopGameHandler += value;
            }
            remove
            {
                stopGameHandler -= value;
            }
        }

        /// <summary>
        /// 	Notification when game paused.
        /// </summary>
        Notify gamePausedHandler;

        /// <summary>
        /// 	Catch the GamePaused event.
        /// </summary>
        public event Notify GamePaused
        {
            add
            {
                gamePausedHandler += value;
            }
            remove
            {
                gamePausedHandler -= value;
            }
        }

        /// <summary>
        /// 	Notification when game unpaused.
        /// </summary>
        Notify gameUnpausedHandler;

        /// <summary>
        /// 	Catch the GameUnpaused event.
        /// </summary>
        public event Notify GameUnpaused
        {
            add
            {
                gameUnpausedHandler += value;
            }
            remove
            {
                gameUnpausedHandler -= value;
            }
        }

        // -------------------------------------------------------
        //	Handlers
        // -------------------------------------------------------

        VariableHandler variableHandler;
        /// <summary>
        /// 	Get the variable handler (containing variables).
        /// </summary>
        public VariableHandler Variables
        {
            get
            {
                return variableHandler;
            }
        }

        SelectedDataHandler selectedData;
        /// <summary>
        /// 	Get the selected data handler.
        /// </summary>
        public SelectedDataHandler SelectedData
        {
            get
            {
                return selectedData;
            }
        }

        InteractionHandler interactionHandler;
        /// <summary>
        /// 	Get the interaction handler.
        /// </summary>
        public InteractionHandler Interactions
        {
            get
            {
                return interactionHandler;
            }
        }

        PlayerHandler playerHandler;
        /// <summary>
        /// 	Get the player handler.
        /// </summary>
        public PlayerHandler Player
        {
            get
            {
                return playerHandler;
            }
        }

        TimersHandler timersHandler;
        /// <summary>
        /// 	Get the timers handler.
        /// </summary>
        public TimersHandler Timers
        {
            get
            {
                return timersHandler;
            }
        }

        SceneHandler sceneHandler;
        /// <summary>
        /// 	Get the scene handler.
        /// </summary>
        public SceneHandler Scene
        {
            get
            {
                return sceneHandler;
            }
        }

        // -------------------------------------------------------
        //	Object variables
        // -------------------------------------------------------

        /// <summary>
        /// 	Container with object variables.
        /// </summary>
        Dictionary<string, VariableHandler> objectVariables = new Dictionary<string, VariableHandler>();
        /// <summary>
        /// 	Check if we have any variables for an object.
        /// </summary>
        public virtual bool ObjectVariablesExist(string id)
        {
            // Only reports handlers already cached by GetObjectVariables or LoadGame.
            return objectVariables.ContainsKey(id);
        }
        /// <summary>
        /// 	Get object variables for an id.
        /// </summary>
        public virtual VariableHandler GetObjectVariables(string id)
        {
            // With the run-time-only option, each call returns a new handler that is not kept, so
            // values do not carry over between calls. Otherwise the handler for the id is created
            // on first request and cached.
            if (Maki.SaveGameSettings.objectVariableOption != SaveOption.RunTimeOnly)
            {
                VariableHandler variables;
                if (!objectVariables.TryGetValue(id, out variables))
                {
                    variables = new VariableHandler();
                    objectVariables.Add(id, variables);
                }

                return variables;
            }
            else
            {
                return new VariableHandler();
            }
        }

        /// <summary>
        /// 	Returns all object variables.
        /// </summary>
        public virtual List<VariableHandler> GetAllObjectVariables()
        {
            // Returns a new list on every call, but it holds the stored handlers themselves, so
            // changes made through it change the stored state.
            var allVars = new List<VariableHandler>();

            foreach (var variable in objectVariables)
            {
                allVars.Add(variable.Value);
            }

            return allVars;
        }

        /// <summary>
        /// 	Container with object selected data.
        /// </summary>
        Dictionary<string, SelectedDataHandler> objectSelectedData = new Dictionary<string, SelectedDataHandler>();
        /// <summary>
        /// 	Check if we have any selected data for an object.
        /// </summary>
        public virtual bool ObjectSelectedDataExist(string id)
        {
            return objectSelectedData.ContainsKey(id);
        }
        /// <summary>
        /// 	Get object selected data for an id.
        /// </summary>
        public virtual SelectedDataHandler GetObjectSelectedData(string id)
        {
            // Unlike object variables, selected data is cached for every id whatever the save
            // option.
            SelectedDataHandler data;
            if (!objectSelectedData.TryGetValue(id, out data))
            {
                data = new SelectedDataHandler();
                objectSelectedData.Add(id, data);
            }

            return data;
        }

        // -------------------------------------------------------
        //	Grid
        // -------------------------------------------------------

        Dictionary<string, GameObjectGrid> grids = new Dictionary<string, GameObjectGrid>();

        /// <summary>
        /// 	Check if the game has a grid for the given key.
        /// </summary>
        public bool HasGrid(string key)
        {
            return grids.ContainsKey(key);
        }

        /// <summary>
        /// 	Set a grid for the given key.
        /// </summary>
        public void SetGrid(string key, GameObjectGrid grid)
        {
            // The indexer adds the grid or replaces any grid already stored under the key.
            grids[key] = grid;
        }

        /// <summary>
        /// 	Get the grid for the given key.
        /// </summary>
        public GameObjectGrid GetGrid(string key)
        {
            // Returns null when no grid is stored under the key.
            GameObjectGrid grid;
            if (grids.TryGetValue(key, out grid))
            {
                return grid;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 	Remove the grid for the given key.
        /// </summary>
        public void RemoveGrid(string key)
        {
            // Removing a key that is not present does nothing.
            if (grids.ContainsKey(key))
            {
                grids.Remove(key);
            }
        }

        // -------------------------------------------------------
        //	Functions
        // -------------------------------------------------------

        /// <summary>
        /// 	Notify that the scene was loaded.
        /// </summary>
        public void SceneLoaded()
        {
            // Repeats the getter's camera lookup but writes the field directly, so the UI's
            // CameraUpdated is not called from here.
            mainCamera = UnityEngine.Camera.main;
            if (mainCamera == null && UnityEngine.Camera.allCamerasCount > 0)
            {
                mainCamera = UnityEngine.Camera.allCameras[0];
            }

            Maki.Control.ClearCameraEvents(false);
            Maki.UI.ClearCursor();
            // Interactions and grids are emptied on every scene load, so the new scene has to
            // register them again. Navigation markers are marked for recalculation.
            Interactions.Clear();
            grids.Clear();
            sceneHandler.MarkNavigationMarkerRecalculation();

            if (Running)
            {
                // The camera is registered with the control settings only while the game is
                // running.
                if (mainCamera != null)
                {
                    Maki.GameControls.controlSettings.Add(mainCamera.gameObject, ControlPlaceType.Camera);
                }
            }
        }
        /// <summary>
        /// 	Call for every scene that is loaded.
        /// </summary>
        public void LoadAllActiveScenes()
        {
            if (Running)
            {
                // Passes the name of every scene Unity currently has loaded to the scene handler,
                // but only while running.
                for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
                {
                    sceneHandler.SceneLoaded(UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name);
                }
            }
        }
        /// <summary>
        /// 	Call for every scene that is loaded (by name).
        /// </summary>
        public void SceneLoaded(string sceneName)
        {
            if (Running)
            {
                sceneHandler.SceneLoaded(sceneName);
            }
        }

        /// <summary>
        /// 	Update our handlers.
        /// </summary>
        public void Tick()
        {
            // Game time advances by unscaled frame time, so time scales and freezing do not slow
            // it. Only PauseTime stops it.
            if (!TimePaused)
            {
                gameTime += Time.unscaledDeltaTime;
            }

            // Needs the handlers that Init creates in play mode. The Camera getter may look up a
            // camera here.
            interactionHandler.Tick(Camera);
            timersHandler.Tick();
        }

        // -------------------------------------------------------
        //	Data Handling
        // -------------------------------------------------------

        /// <summary>
        /// 	Save game data.
        /// </summary>
        public DataObject SaveGame()
        {
            DataObject data = new DataObject();

            // Requires a current language. These keys must match the ones LoadGame reads.
            data.Set("languageGUID", currentLanguage.GUID);
            data.Set("autoSaveSlot", autoSaveSlot);
            data.Set("textSpeed", textSpeed);
            data.Set("saveConfirmation", saveConfirmation);

            if (Maki.SaveGameSettings.saveTime)
            {
                data.Set("time", gameTime);
            }
            data.Set("variables", variableHandler.SaveGame());

            // Object variables are written as an array of id and variables pairs only with the
            // Save option. Other options leave the key out.
            if (SaveOption.Save == Maki.SaveGameSettings.objectVariableOption)
            {
                DataObject[] objVariables = new DataObject[objectVariables.Count];
                int i = 0;
                foreach (var variables in objectVariables)
                {
                    objVariables[i] = new DataObject();
                    objVariables[i].Set("id", variables.Key);
                    objVariables[i].Set("variables", variables.Value.SaveGame());
                    i++;
                }

                data.Set("objectVariables", objVariables);
            }

            data.Set("scenes", sceneHandler.SaveGame());

            if (Maki.SaveGameSettings.saveBlockStates)
            {
                // Blocked input keys and HUDs are saved as indexes into their lists, so they
                // restore to the right entries only while the list order is unchanged. Empty lists
                // are not written at all.
                var blockInput = new List<int>();
                for (int i = 0; i < Maki.InputKeys.Count; i++)
                {
                    if (Maki.InputKeys.Get(i).Blocked)
                    {
                        blockInput.Add(i);
                    }
                }
                if (blockInput.Count > 0)
                {
                    data.Set("blockedInputKeys", blockInput.ToArray());
                }

                // The list is reused for HUDs. ToArray copied the input key indexes first, so
                // clearing does not change the array already stored.
                blockInput.Clear();
                for (int i = 0; i < Maki.HUDs.Count; i++)
                {
                    var hudSetting = Maki.HUDs.Get(i);
                    if (hudSetting != null && hudSetting.Blocked)
                    {
                        blockInput.Add(i);
                    }
                }
                if (blockInput.Count > 0)
                {
                    data.Set("blockedHUDs", blockInput.ToArray());
                }
            }

            if (Maki.SaveGameSettings.saveInputID)
            {
                data.Set("inputID", Maki.Control.InputID);
            }

            return data;
        }

        /// <summary>
        /// 	Load game data.
        /// </summary>
        public void LoadGame(DataObject data)
        {
            // The object variables are replaced before the null check, so even a null data drops
            // every cached handler. All other state stays as it is on null.
            objectVariables = new Dictionary<string, VariableHandler>();
            if (data != null)
            {
                var languageGUID = "";
                data.Get("languageGUID", ref languageGUID);
                // Assigns the field directly, bypassing the setter, so no PlayerPrefs write, save
                // file notification or UI refresh happens.
                currentLanguage = Maki.Languages.Get(languageGUID);

                data.Get("autoSaveSlot", ref autoSaveSlot);
                data.Get("textSpeed", ref textSpeed);
                data.Get("saveConfirmation", ref saveConfirmation);

                // Audio data is loaded only when the save holds a float under the music volume
                // key.
                if (data.Contains<float>("musicVolume"))
                {
                    Maki.Audio.LoadGame(data);
                }

                if (Maki.SaveGameSettings.saveTime)
                {
                    data.Get("time", ref gameTime);
                }
                // The global variables load into the existing handler, which keeps the scene
                // handler's Changed subscription.
                variableHandler.LoadGame(data.GetFile("variables"));

                if (SaveOption.Save == Maki.SaveGameSettings.objectVariableOption)
                {
                    DataObject[] objVariables = data.GetFileArray("objectVariables");

                    if (objVariables != null)
                    {
                        for (int i = 0; i < objVariables.Length; i++)
                        {
                            string id = "";
                            objVariables[i].Get("id", ref id);
                            VariableHandler variables = new VariableHandler();
                            variables.LoadGame(objVariables[i].GetFile("variables"));
                            // The ids written by SaveGame come from dictionary keys and are
                            // unique. A repeated id in the data would make Add throw.
                            objectVariables.Add(id, variables);
                        }
                    }
                }

                // When the save has no scenes entry, the whole data object goes to the scene
                // handler's upgrade path.
                DataObject scenesData = data.GetFile("scenes");
                if (scenesData != null)
                {
                    sceneHandler.LoadGame(scenesData);
                }
                else
                {
                    // We have an old save game file.
                    sceneHandler.UpgradeOldData(data);
                }

                // Only sets entries to blocked, after checking each index against the current list
                // size. Keys and HUDs not listed keep their current state.
                if (Maki.SaveGameSettings.saveBlockStates)
                {
                    int[] blockData = null;
                    data.Get("blockedInputKeys", out blockData);
                    if (blockData != null)
                    {
                        for (int i = 0; i < blockData.Length; i++)
                        {
                            if (blockData[i] >= 0 && blockData[i] < Maki.InputKeys.Count)
                            {
                                Maki.InputKeys.Get(blockData[i]).Blocked = true;
                            }
                        }
                    }
                    blockData = null;
                    data.Get("blockedHUDs", out blockData);
                    if (blockData != null)
                    {
                        for (int i = 0; i < blockData.Length; i++)
                        {
                            if (blockData[i] >= 0 && blockData[i] < Maki.HUDs.Count)
                            {
                                var hudSetting = Maki.HUDs.Get(blockData[i]);
                                if (hudSetting != null)
                                {
                                    hudSetting.Blocked = true;
                                }
                            }
                        }
                    }
                }

                if (Maki.SaveGameSettings.saveInputID)
                {
                    // The current input ID is passed as the starting value of the ref argument and
                    // written back after the read.
                    int inputID = Maki.Control.InputID;
                    data.Get("inputID", ref inputID);
                    Maki.Control.InputID = inputID;
                }
            }
        }
    }
}
