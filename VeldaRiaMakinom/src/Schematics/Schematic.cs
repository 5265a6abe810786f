/*
 * Runs a node graph described by a MakinomSchematicAsset. The constructor copies the asset's
 * settings and builds one runtime object per configured actor and resource. PlaySchematic adds the
 * instance to the machine handler list that matches its update type, prepares actors, resources,
 * variables and blocks in StartSetup, and then executes nodes from settings.startIndex. Nodes
 * report back through NodeFinished, WaitForNode, StartTime or StartContinue, so a chain of nodes
 * runs inside one call until a node waits; after that, each Tick call counts the timer down and
 * resumes at currentNodeIndex. EndSchematic picks the stop or end branch or calls EndSetup, which
 * releases blocks, fires the notify callbacks, leaves the handler list and tells the starter.
 */
using UnityEngine;
using Audio = UnityEngine.Audio;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics
{
    /// <summary>
    /// Implements ISchematicStarter so another schematic or a scene changer can hand control back
    /// through SchematicFinished or ContinueAfterCall. Implements IDataCall so nodes can read
    /// DeltaTime, Variables, SelectedData, InputID and DebugInfo from the running instance.
    /// </summary>
    public class Schematic : ISchematicStarter, IDataCall
    {
        #region Variables

        //Asset
        protected MakinomSchematicAsset schematicAsset;

        /// <summary>
        /// Shared with the asset. It holds the node array, the start, end and stop indices, and
        /// every behaviour flag read below. It stays null when the constructor gets a null asset,
        /// and almost every member that runs a schematic reads it, so playing needs a non-null
        /// asset.
        /// </summary>
        protected SchematicSettings settings;

        //Runtime Settings
        protected SchematicRuntimeActor[] actor;
        /// <summary>
        /// This array and the resource arrays below are filled once by InitResources. Entry i
        /// mirrors settings entry i, and nodes address it by that index. An array stays null when
        /// its settings array is empty, so the index getters then return null.
        /// </summary>
        protected SchematicRuntimePrefab[] prefab;
        protected SchematicRuntimeResource<SchematicAudioClip, AudioClip>[] audioClip;
        protected SchematicRuntimeResource<SchematicAudioMixer, Audio.AudioMixer>[] audioMixer;
        protected SchematicRuntimeResource<SchematicAudioMixerGroup, Audio.AudioMixerGroup>[] audioMixerGroup;
        protected SchematicRuntimeResource<SchematicSprite, Sprite>[] sprite;
        protected SchematicRuntimeResource<SchematicTexture, Texture>[] texture;
        protected SchematicRuntimeResource<SchematicMaterial, Material>[] material;
        protected SchematicRuntimeResource<SchematicPhysicMaterial, PhysicMaterial>[] physicMaterial;
        protected SchematicRuntimeResource<SchematicPhysicsMaterial2D, PhysicsMaterial2D>[] physicsMaterial2D;

        //Runtime States
        protected SchematicState state = SchematicState.Idle;
        /// <summary>
        /// Set by Stop, even while the state is still Starting, so that Start enters Stopping
        /// instead of Running. EndSetup clears it for the next run.
        /// </summary>
        protected bool stopFlag = false;
        /// <summary>
        /// The object passed as source to PlaySchematic. It is only handed back through Source.
        /// </summary>
        protected object source;
        /// <summary>
        /// Told through SchematicFinished when the run ends, or at once when PlaySchematic is
        /// rejected because the schematic is still executing.
        /// </summary>
        protected ISchematicStarter starter;

        /// <summary>
        /// When true, one machine block is added at play and the same block is released in
        /// EndSetup.
        /// </summary>
        protected bool isBlocking = false;
        /// <summary>
        /// Lets Tick keep running while Maki.Game.Paused is true.
        /// </summary>
        protected bool inPause = false;
        /// <summary>
        /// When set, GetDeltaTime ignores both time-scale settings and uses Unity's unscaled delta
        /// times timeScale.
        /// </summary>
        protected bool forceUnscaledTime = false;
        /// <summary>
        /// Set by ChangeScene. EndSetup then calls DestroyAdded on the machine object actor.
        /// </summary>
        protected bool markDestroyMachineObject = false;

        /// <summary>
        /// Wraps the machineObject given to PlaySchematic and is null when none was given.
        /// ReFindActors and ChangeScene use its first GameObject.
        /// </summary>
        protected SchematicRuntimeActor machineObjectActor;
        protected SchematicRuntimeActor startingObjectActor;

        /// <summary>
        /// Taken from the caller at play. The static Play overloads pass Maki.Control.InputID.
        /// </summary>
        protected int inputID = 0;

        /// <summary>
        /// Created on the first Notify call. EndSetup invokes every entry in order and then clears
        /// the list, so each callback fires for one run only.
        /// </summary>
        protected List<Notify> notify;

        //Local Variables
        protected VariableHandler variableHandler;
        /// <summary>
        /// Guards settings.initialVariables. Without initVarsEachRun the initial values are written
        /// only on the first run or restart, and later runs keep whatever values the variables
        /// hold.
        /// </summary>
        protected bool variablesInitialized = false;
        protected int currentNodeFail = 0;
        protected SelectedDataHandler selectedData;

        /// <summary>
        /// Node indices already skipped while stopping. A second visit ends the run, so a cycle of
        /// nodes without executeOnStop cannot loop forever. ClearRun empties it.
        /// </summary>
        protected HashSet<int> stopVisited;

        //Debug
        protected SchematicDebug debug;

        /// <summary>
        /// Counts node transitions made in a row without a timer. NodeFinished compares it with
        /// settings.maxNodes, and Start and StartTime reset it to 0.
        /// </summary>
        protected long nodeCounter = 0;

        //Settings
        protected bool isRestarting = false;
        /// <summary>
        /// Set only by the priority PlaySchematic overload. EndSetup uses it to choose
        /// RemovePriority or Remove on the handler list.
        /// </summary>
        protected bool isPriority = false;
        protected int priority = 0;
        /// <summary>
        /// Cached by GetCamera or set by SetCamera. ResetCameraPosition uses only this cached
        /// value.
        /// </summary>
        protected Camera camera;
        /// <summary>
        /// Camera state captured by StoreCameraPosition when settings.storeInitialCameraPosition is
        /// set, or written by SetInitialCameraPosition. ResetCameraPosition applies it back.
        /// </summary>
        protected Transform initialCamParent;
        protected Vector3 initialCamPosition;
        protected Quaternion initialCamRotation;
        protected float initialFieldOfView;
        protected float initialOrthographicSize;
        /// <summary>
        /// Cleared when a called schematic reports back and in EndSetup.
        /// </summary>
        protected Schematic calledSchematic;
        protected MachineUpdateType updateType = MachineUpdateType.Update;
        /// <summary>
        /// Index into settings.node of the next node to execute. Any value outside the array, such
        /// as -1, ends the schematic the next time ExecuteNextNode runs.
        /// </summary>
        protected int currentNodeIndex = 0;
        /// <summary>
        /// Period in seconds between start-condition checks in Tick; a negative value turns the
        /// checks off. autoStopTimeout is the countdown to the next check.
        /// </summary>
        protected float autoStopCheckTime = -1;
        protected float autoStopTimeout = -1;

        //Handle Nodes
        protected bool timeRunning = false;
        /// <summary>
        /// True when NodeFinished handed over to the timer because the node limit was reached.
        /// currentNodeIndex already holds the next node then, so Tick calls ExecuteNextNode
        /// directly.
        /// </summary>
        protected bool nodeFinished = false;
        /// <summary>
        /// Seconds left on the current timer. A value of 0 or less ends it on the next Tick.
        /// </summary>
        protected float time = 0;
        /// <summary>
        /// Multiplies every delta from GetDeltaTime. The setter keeps it at 0 or above.
        /// </summary>
        protected float timeScale = 1;
        /// <summary>
        /// Earlier time scales, pushed by the setter and popped by ResetTimeScale.
        /// </summary>
        protected Stack<float> timeScaleStack;
        /// <summary>
        /// Set by WaitForNode with t == -1. time then stays at 1, so only waitNode succeeding or a
        /// stop ends the wait.
        /// </summary>
        protected bool noTimeDecrease = false;
        /// <summary>
        /// The node that is executing right now. Stop forwards to it, and ExecuteNextNode clears it
        /// before each node.
        /// </summary>
        protected ISchematicRuntimeNode currentRuntimeNode;
        /// <summary>
        /// Node polled by Tick while the timer runs. It can end the wait early, or pick the fail
        /// path when time runs out.
        /// </summary>
        protected ISchematicRuntimeNode waitNode;
        /// <summary>
        /// Nodes that keep ticking alongside the main flow. An entry is removed once its DoContinue
        /// returns true, and while any remain, EndSchematic is deferred.
        /// </summary>
        protected List<ContinueAfterTime> continueNodes;
        /// <summary>
        /// Staging list for StartContinue. Tick merges it into continueNodes before iterating, so a
        /// node added during iteration is first ticked on the following Tick.
        /// </summary>
        protected List<ContinueAfterTime> addContinueNodes;
        /// <summary>
        /// While this list is non-empty, EndSchematic only sets endAfterNodes instead of ending the
        /// run.
        /// </summary>
        protected List<ISchematicRuntimeNode> lockNodes;
        /// <summary>
        /// Set when EndSchematic is deferred. Tick calls EndSchematic again once the continue and
        /// lock lists are empty.
        /// </summary>
        protected bool endAfterNodes = false;
        /// <summary>
        /// Extra player and camera blocks added through DoPlayerBlock and DoCameraBlock. When
        /// settings.clearBlocks is set, EndSetup releases them.
        /// </summary>
        protected int playerBlocks = 0;
        protected int cameraBlocks = 0;
        /// <summary>
        /// UI boxes registered by nodes. CloseAllUIBoxes closes the active ones when
        /// settings.closeAllDialogues is set.
        /// </summary>
        protected List<IUIBox> uiBox;
        #endregion Variables

        #region Init
        /// <summary>
        /// Initiate Schematic with MakiSchematicAsset
        /// </summary>
        public Schematic(MakinomSchematicAsset asset)
        {
            // A null asset leaves every field at its default, including settings and the resource
            // arrays.
            if (asset != null)
            {
                //Setup asset
                schematicAsset = asset;
                //Setup settings
                settings = schematicAsset.Settings;
                //Set initial runtime settings
                InitResources();
            }
        }

        /// <summary>
        /// Notify end of Schematic with a method
        /// </summary>
        public virtual void Notify(Notify call)
        {
            // Null calls are ignored. The same delegate added twice is invoked twice.
            if (call != null)
            {
                if (notify == null)
                {
                    notify = new List<Notify>();
                }
                notify.Add(call);
            }
        }

        /// <summary>
        /// Check or create Debug Settings
        /// </summary>
        public virtual void InitDebug()
        {
            // Debug data is created only in the editor while the machine handler is debugging. An
            // existing debug object is cleared and reused, so it is registered with the handler
            // only once even across restarts.
            if (Maki.MachineHandler.IsDebugging && UnityEngine.Application.isEditor)
            {
                if (debug == null)
                {
                    debug = new SchematicDebug(this);
                    Maki.MachineHandler.AddDebug(debug);
                }
                else
                {
                    debug.Clear();
                }
            }
        }
        #endregion Init
        #region Getter/Setter
        /// <summary>
        /// The current time Scale
        /// </summary>
        public virtual float TimeScale
        {
            get
            {
                return timeScale;
            }
            set
            {
                // The old value is pushed before it is overwritten, so ResetTimeScale can undo it.
                // For example, setting 0.5 and then 2 from 1 leaves the stack as [1, 0.5]; two
                // resets give 0.5 and then 1. A negative value is clamped to 0, which freezes all
                // timers.
                if(timeScaleStack == null)
                {
                    timeScaleStack = new Stack<float>();
                }
                timeScaleStack.Push(timeScale);
                timeScale = value;
                if (timeScale < 0)
                {
                    timeScale = 0;
                }
            }
        }

        /// <summary>
        /// Reset Time Scale to the last Time Scale
        /// </summary>
        public virtual void ResetTimeScale()
        {
            // An empty or missing stack leaves the current scale unchanged.
            if(timeScaleStack != null && timeScaleStack.Count > 0)
            {
                timeScale = timeScaleStack.Pop();
            }
        }

        /// <summary>
        /// Get current time calculated with Maki and Unity Time Scale
        /// </summary>
        public virtual float GetDeltaTime()
        {
            // Picks one of five delta sources. forceUnscaledTime overrides the settings. Otherwise
            // the two settings flags choose between Makinom's delta, Unity's scaled delta,
            // unscaled delta times Makinom's scale, and plain unscaled delta. For example, an
            // unscaled delta of 0.02, a Makinom scale of 0.5 and timeScale 2 give 0.02 * 0.5 * 2 =
            // 0.02.
            if (forceUnscaledTime)
            {
                return Time.unscaledDeltaTime * timeScale;
            }
            else
            {
                if (settings.useUnityTimeScale)
                {
                    if (settings.useMakinomTimeScale)
                    {
                        return Maki.Game.DeltaTime * timeScale;
                    }
                    else
                    {
                        return Time.deltaTime * timeScale;
                    }
                }
                else
                {
                    if (settings.useMakinomTimeScale)
                    {
                        return Time.unscaledDeltaTime * Maki.Game.TimeScale * timeScale;
                    }
                    else
                    {
                        return Time.unscaledDeltaTime * timeScale;
                    }
                }
            }
        }
        #region IDataCall
        /// <summary>
        /// Current time calculated with Maki and Unity Time Scale
        /// </summary>
        public virtual float DeltaTime
        {
            get
            {
                return GetDeltaTime();
            }
        }
        #endregion IDataCall

        /// <summary>
        /// User defined Settings
        /// </summary>
        public virtual MakinomSchematicAsset Asset
        {
            get
            {
                return schematicAsset;
            }
        }
        /// <summary>
        /// Runtime Settings
        /// </summary>
        public virtual SchematicSettings Settings
        {
            get
            {
                return settings;
            }
        }
        /// <summary>
        /// Is schematic blocking the machine while running
        /// </summary>
        public virtual bool IsBlocking
        {
            get
            {
                return isBlocking;
            }
        }
        /// <summary>
        /// Timer won't play while game in pause
        /// </summary>
        public virtual bool InPause
        {
            get
            {
                return inPause;
            }
            set
            {
                inPause = value;
            }
        }
        /// <summary>
        /// Use Unscaled Time
        /// </summary>
        public virtual bool ForceUnscaledTime
        {
            get
            {
                return forceUnscaledTime;
            }
            set
            {
                forceUnscaledTime = value;
            }
        }
        /// <summary>
        /// Holds a debug
        /// </summary>
        public virtual bool HasDebug
        {
            get
            {
                return debug != null;
            }
        }
        /// <summary>
        /// Runtime Debug
        /// </summary>
        public virtual SchematicDebug Debug
        {
            get
            {
                return debug;
            }
        }
        #region IDataCall
        /// <summary>
        /// Debug Information
        /// </summary>
        public virtual IDebug DebugInfo
        {
            get
            {
                return debug;
            }
        }
        /// <summary>
        /// INPUT
        /// </summary>
        public virtual int InputID
        {
            get
            {
                return inputID;
            }
            set
            {
                inputID = value;
            }
        }
        #endregion IDataCall
        /// <summary>
        /// When should the Schematic do its Execution
        /// </summary>
        public virtual MachineUpdateType UpdateType
        {
            get
            {
                return updateType;
            }
        }
        /// <summary>
        /// Was the Schematic started with a priority
        /// </summary>
        public virtual bool IsPriority
        {
            get
            {
                return isPriority;
            }
        }
        /// <summary>
        /// Priority of this Schematic
        /// </summary>
        public virtual int Priority
        {
            get
            {
                return priority;
            }
        }
        /// <summary>
        /// Who called this Schematic
        /// </summary>
        public virtual object Source
        {
            get
            {
                return source;
            }
        }
        /// <summary>
        /// Who called start this Schematic
        /// </summary>
        public virtual ISchematicStarter Starter
        {
            get
            {
                return starter;
            }
        }
        /// <summary>
        /// Current State of the Schematic
        /// </summary>
        public virtual SchematicState State
        {
            get
            {
                return state;
            }
        }
        /// <summary>
        /// If the Schematic is in Running or Ending State
        /// </summary>
        public virtual bool Executing
        {
            get
            {
                // Starting, Idle and Finished are not executing. PlaySchematic can therefore
                // proceed again while a priority start is still waiting for its first Tick.
                return SchematicState.Running == state || SchematicState.Stopping == state || SchematicState.Ending == state;
            }
        }
        /// <summary>
        /// If the Schematic is in Stopping State
        /// </summary>
        public virtual bool Stopping
        {
            get
            {
                return SchematicState.Stopping == state;
            }
        }
        /// <summary>
        /// If AutoStopCheckTime is greater then -1 every this Time it will check the StartConditions
        /// </summary>
        public virtual float AutoStopCheckTime
        {
            get
            {
                return autoStopCheckTime;
            }
            set
            {
                // The countdown is reset together with the period, so the first check comes one
                // full period after the value is set.
                autoStopCheckTime = value;
                autoStopTimeout = value;
            }
        }
        /// <summary>
        /// The characters needed to resolve Names or Loads in the Schematic
        /// </summary>
        public virtual SchematicRuntimeActor MachineObject
        {
            get
            {
                return machineObjectActor;
            }
        }
        /// <summary>
        /// Character who triggered the Schematic
        /// </summary>
        public virtual SchematicRuntimeActor StartingObject
        {
            get
            {
                return startingObjectActor;
            }
        }
        /// <summary>
        /// Local Variable Handler of the Schematic
        /// </summary>
        public virtual bool HasVariables
        {
            get
            {
                return variableHandler != null;
            }
        }
        #region IDataCall
        /// <summary>
        /// Variable Handler of Machine for Nodes
        /// </summary>
        public virtual VariableHandler Variables
        {
            get
            {
                // Created on first read, so reading Variables makes HasVariables true. A null
                // assigned through the setter is replaced by a new handler on the next read.
                if (variableHandler == null)
                {
                    variableHandler = new VariableHandler();
                }
                return variableHandler;
            }
            set
            {
                variableHandler = value;
            }
        }
        /// <summary>
        /// Selected Data of Machine for Nodes
        /// </summary>
        public virtual SelectedDataHandler SelectedData
        {
            get
            {
                // Created on first read, like Variables. The Play overloads may assign null here
                // and get an empty handler later.
                if (selectedData == null)
                {
                    selectedData = new SelectedDataHandler();
                }
                return selectedData;
            }
            set
            {
                selectedData = value;
            }
        }
        #endregion IDataCall
        /// <summary>
        /// Add an amount of locks to the Player
        /// </summary>
        public virtual void DoPlayerBlock(int add)
        {
            // The count is kept so that EndSetup can release exactly these blocks when
            // settings.clearBlocks is set. A negative add lowers both the count and the block.
            playerBlocks = playerBlocks + add;
            Maki.Control.SetBlockPlayer(add, true);
        }

        /// <summary>
        /// Add an amount of locks to the Camera
        /// </summary>
        public virtual void DoCameraBlock(int add)
        {
            cameraBlocks = cameraBlocks + add;
            Maki.Control.SetBlockCamera(add, true);
        }

        #endregion Getter/Setter

        #region Play
        /// <summary>
        /// Creates a new Schematic from asset and runs it
        /// </summary>
        public static void Play(MakinomSchematicAsset asset, object source, ISchematicStarter starter, object machineObject, object startingObject)
        {
            // Every static Play overload builds a new instance and starts it without blocking, in
            // the Update list, with the current Maki.Control.InputID. None returns the instance,
            // so the caller cannot Stop it directly.
            Schematic schematic = new Schematic(asset);
            schematic.PlaySchematic(source, starter, machineObject, startingObject, false, MachineUpdateType.Update, Maki.Control.InputID);
        }

        /// <summary>
        /// Creates a new Schematic from asset and runs it with InPause value
        /// </summary>
        public static void Play(MakinomSchematicAsset asset, object source, ISchematicStarter starter, object machineObject, object startingObject, bool inPause)
        {
            Schematic schematic = new Schematic(asset);
            schematic.InPause = inPause;
            schematic.PlaySchematic(source, starter, machineObject, startingObject, false, MachineUpdateType.Update, Maki.Control.InputID);
        }

        /// <summary>
        /// Creates a new Schematic from asset and runs it with InPause and other values
        /// </summary>
        public static void Play(MakinomSchematicAsset asset, object source, ISchematicStarter starter, object machineObject, object startingObject, bool inPause, VariableHandler localVariables, SelectedDataHandler localSelectedData)
        {
            Schematic schematic = new Schematic(asset);
            schematic.InPause = inPause;
            // A null argument is stored as null; the getter then creates an empty handler when a
            // node first reads it.
            schematic.Variables = localVariables;
            schematic.SelectedData = localSelectedData;
            schematic.PlaySchematic(source, starter, machineObject, startingObject, false, MachineUpdateType.Update, Maki.Control.InputID);
        }

        /// <summary>
        /// Creates a new Schematic from asset and runs it with InPause and other values plus notify
        /// </summary>
        public static void Play(MakinomSchematicAsset asset, object source, ISchematicStarter starter, object machineObject, object startingObject, bool inPause, VariableHandler localVariables, SelectedDataHandler localSelectedData, Notify notify)
        {
            Schematic schematic = new Schematic(asset);
            schematic.InPause = inPause;
            schematic.Variables = localVariables;
            schematic.SelectedData = localSelectedData;
            // Notify ignores null itself; this check only skips the call.
            if (notify != null)
            {
                schematic.Notify(notify);
            }
            schematic.PlaySchematic(source, starter, machineObject, startingObject, false, MachineUpdateType.Update, Maki.Control.InputID);
        }

        /// <summary>
        /// Creates a new Schematic from asset and runs it with InPause, Unscaled Time and other values plus notify
        /// </summary>
        public static void Play(MakinomSchematicAsset asset, object source, ISchematicStarter starter, object machineObject, object startingObject, bool inPause, bool forceUnscaledTime, VariableHandler localVariables, SelectedDataHandler localSelectedData, Notify notify)
        {
            Schematic schematic = new Schematic(asset);
            schematic.InPause = inPause;
            schematic.ForceUnscaledTime = forceUnscaledTime;
            schematic.Variables = localVariables;
            schematic.SelectedData = localSelectedData;
            if (notify != null)
            {
                schematic.Notify(notify);
            }
            schematic.PlaySchematic(source, starter, machineObject, startingObject, false, MachineUpdateType.Update, Maki.Control.InputID);
        }

        #region Call
        /// <summary>
        /// Call to run the Schematic
        /// </summary>
        public virtual void PlaySchematic(object source, ISchematicStarter starter, object machineObject, object startingObject, bool isBlocking, MachineUpdateType updateType, int inputID)
        {
            // A call while the schematic is still executing is rejected. The starter is still told
            // that the schematic finished, so a caller waiting on it is released.
            if (!Executing)
            {
                // Starting is set before setup. Stop can then record stopFlag even before Start
                // runs.
                state = SchematicState.Starting;
                this.source = source;
                this.starter = starter;
                this.isBlocking = isBlocking;
                if (this.isBlocking)
                {
                    // Balanced by SetMachineBlock(-1) in EndSetup.
                    Maki.Control.SetMachineBlock(1);
                }
                // A fresh actor wraps the given object on each play. A null object clears the
                // actor from the previous run.
                if (machineObject != null)
                {
                    machineObjectActor = new SchematicRuntimeActor(new SchematicActor(new MachineObjectActorType()));
                    machineObjectActor.Set(machineObject);
                }
                else
                {
                    machineObjectActor = null;
                }
                if (startingObject != null)
                {
                    startingObjectActor = new SchematicRuntimeActor(new SchematicActor(new StartingObjectActorType()));
                    startingObjectActor.Set(startingObject);
                }
                else
                {
                    startingObjectActor = null;
                }
                this.updateType = updateType;
                this.inputID = inputID;
                // Only these three update types register the schematic. Any other value leaves it
                // off every handler list.
                if (MachineUpdateType.Update == this.updateType)
                {
                    Maki.MachineHandler.UpdateMachines.Add(this);
                }
                else if (MachineUpdateType.LateUpdate == this.updateType)
                {
                    Maki.MachineHandler.LateUpdateMachines.Add(this);
                }
                else if (MachineUpdateType.FixedUpdate == this.updateType)
                {
                    Maki.MachineHandler.FixedUpdateMachines.Add(this);
                }
                // Setup runs before Start, so actors, machine resource overrides, initial
                // variables and blocks are ready before the first node executes.
                StartSetup();
                Start();
            }
            else
            {
                if (ComponentHelper.IsAlive(starter))
                    starter.SchematicFinished(this);
            }
        }

        /// <summary>
        /// Call to run the Schematic with priority
        /// </summary>
        public virtual void PlaySchematic(int priority, object source, ISchematicStarter starter, object machineObject, object startingObject, bool isBlocking, MachineUpdateType updateType, int inputID)
        {
            // Same as the other overload, except that it registers through AddPriority and records
            // the priority.
            if (!Executing)
            {
                state = SchematicState.Starting;
                this.source = source;
                this.starter = starter;
                this.isBlocking = isBlocking;
                if (this.isBlocking)
                {
                    Maki.Control.SetMachineBlock(1);
                }
                isPriority = true;
                this.priority = priority;
                if (machineObject != null)
                {
                    machineObjectActor = new SchematicRuntimeActor(new SchematicActor(new MachineObjectActorType()));
                    machineObjectActor.Set(machineObject);
                }
                else
                {
                    machineObjectActor = null;
                }
                if (startingObject != null)
                {
                    startingObjectActor = new SchematicRuntimeActor(new SchematicActor(new StartingObjectActorType()));
                    startingObjectActor.Set(startingObject);
                }
                else
                {
                    startingObjectActor = null;
                }
                this.updateType = updateType;
                this.inputID = inputID;
                if (MachineUpdateType.Update == this.updateType)
                {
                    Maki.MachineHandler.UpdateMachines.AddPriority(this);
                }
                else if (MachineUpdateType.LateUpdate == this.updateType)
                {
                    Maki.MachineHandler.LateUpdateMachines.AddPriority(this);
                }
                else if (MachineUpdateType.FixedUpdate == this.updateType)
                {
                    Maki.MachineHandler.FixedUpdateMachines.AddPriority(this);
                }
                // Start is not called here. The state stays Starting, and the next Tick call runs
                // Start from its Starting branch.
                StartSetup();
            }
            else
            {
                if (ComponentHelper.IsAlive(starter))
                    starter.SchematicFinished(this);
            }
        }
        #endregion Call
        #endregion Play

        #region Start
        /// <summary>
        /// Starts running the Schematic's nodes
        /// </summary>
        protected virtual void Start()
        {
            // The state depends on whether Stop was called during Starting. If so, the first nodes
            // run in Stopping mode and only executeOnStop nodes execute.
            InitDebug();
            if (stopFlag)
            {
                state = SchematicState.Stopping;
            }
            else
            {
                state = SchematicState.Running;
            }
            nodeCounter = 0;
            currentNodeIndex = settings.startIndex;
            // The block counters reset for each run, so clearBlocks releases only the blocks taken
            // in this run.
            playerBlocks = 0;
            cameraBlocks = 0;
            if (settings.storeInitialCameraPosition)
            {
                StoreCameraPosition();
            }
            // Runs the first node and, through NodeFinished, every node that reports back at once,
            // all inside this call.
            ExecuteNextNode();
        }
        #endregion Start
        #region Stop
        /// <summary>
        /// Tell the Schematic to Stop
        /// </summary>
        public virtual void Stop()
        {
            // Does nothing when idle or finished. During Starting only stopFlag is set, and Start
            // picks it up.
            if (!Executing && SchematicState.Starting != state)
            {
                return;
            }
            stopFlag = true;
            if (Executing)
            {
                state = SchematicState.Stopping;
            }
            // A node marked executeOnStop is left to finish its work. Any other node is told to
            // stop, and later transitions skip nodes without executeOnStop through
            // ExecuteNextNodeStop.
            if (currentRuntimeNode != null && !currentRuntimeNode.BaseSettings.executeOnStop)
            {
                currentRuntimeNode.Stop();
            }
        }

        /// <summary>
        /// Call to restart the Scematic
        /// </summary>
        public virtual void Restart(bool clearVariables, bool clearSelectedData, bool checkConditions)
        {
            // Clears variables and selected data on request, reapplies initial variables under the
            // same rule as StartSetup, and optionally rechecks start conditions. On success it
            // schedules startIndex with a zero timer. Tick only handles that timer while
            // Executing, so it restarts a run that is still executing.
            bool isExecutable = true;
            if (variableHandler != null && clearVariables)
            {
                variableHandler.Clear();
            }
            if (selectedData != null && clearSelectedData)
            {
                selectedData.Clear();
            }
            if (settings.initialVariables.variable.Length > 0 && (settings.initVarsEachRun == true || variablesInitialized == false))
            {
                settings.initialVariables.SetVariables(this);
                variablesInitialized = true;
            }
            if (checkConditions)
            {
                if (!CheckStartConditions())
                {
                    isExecutable = false;
                }
            }
            if (isExecutable)
            {
                isRestarting = true;
                // A zero timer resumes at startIndex on the next Tick, and that Tick also calls
                // InitDebug because isRestarting is set.
                StartTime(0, settings.startIndex);
            }
            else
            {
                // Failed start conditions end the run normally, so an end or stop branch can still
                // run.
                EndSchematic();
            }
        }
        #endregion Stop

        #region StartSetup
        /// <summary>
        /// Setup Schematic before Start
        /// </summary>
        protected virtual void StartSetup()
        {
            // Per-run data is cleared according to the settings flags before anything else is
            // prepared.
            ClearRun();
            if (actor != null)
            {
                for (int i = 0; i < actor.Length; i++)
                {
                    // Each actor receives this schematic and its own index.
                    actor[i].Init(this, i);
                }
            }
            // Only these two component types carry machine resources that can override the
            // schematic's defaults.
            if (starter is BaseMachineComponent)
            {
                CheckMachineResources(((BaseMachineComponent)starter).resources);
            }
            else if (starter is AnimationStateMachineComponent)
            {
                CheckMachineResources(((AnimationStateMachineComponent)starter).resources);
            }
            // Initial variables are written when any are defined and either initVarsEachRun is set
            // or this is the first run.
            if (settings.initialVariables.variable.Length > 0 && (settings.initVarsEachRun == true || variablesInitialized == false))
            {
                settings.initialVariables.SetVariables(this);
                variablesInitialized = true;
            }
            if (prefab != null)
            {
                for (int i = 0; i < prefab.Length; i++)
                {
                    prefab[i].CheckPooling();
                }
            }
            // Each blocking flag adds one block here and removes one in EndSetup.
            if (settings.blockPlayer)
            {
                Maki.Control.SetBlockPlayer(1, true);
            }
            if (settings.blockCamera)
            {
                Maki.Control.SetBlockCamera(1, true);
            }
        }
        /// <summary>
        /// Create all resource instances
        /// </summary>
        protected virtual void InitResources()
        {
            // Builds each runtime array with the same length and order as its settings array. It
            // runs once, from the constructor, so later plays reuse the same runtime objects.
            if (settings.actor.Length > 0)
            {
                actor = new SchematicRuntimeActor[settings.actor.Length];
                for (int i = 0; i < actor.Length; i++)
                {
                    actor[i] = settings.actor[i].CreateRuntime();
                }
            }
            if (settings.prefab.Length > 0)
            {
                prefab = new SchematicRuntimePrefab[settings.prefab.Length];
                for (int i = 0; i < prefab.Length; i++)
                {
                    prefab[i] = settings.prefab[i].CreateRuntime();
                }
            }
            if (settings.audioClip.Length > 0)
            {
                audioClip = new SchematicRuntimeResource<SchematicAudioClip, AudioClip>[settings.audioClip.Length];
                for (int i = 0; i < audioClip.Length; i++)
                {
                    audioClip[i] = settings.audioClip[i].CreateRuntime();
                }
            }
            if (settings.audioMixer.Length > 0)
            {
                audioMixer = new SchematicRuntimeResource<SchematicAudioMixer, Audio.AudioMixer>[settings.audioMixer.Length];
                for (int i = 0; i < audioMixer.Length; i++)
                {
                    audioMixer[i] = settings.audioMixer[i].CreateRuntime();
                }
            }
            if (settings.audioMixerGroup.Length > 0)
            {
                audioMixerGroup = new SchematicRuntimeResource<SchematicAudioMixerGroup, Audio.AudioMixerGroup>[settings.audioMixerGroup.Length];
                for (int i = 0; i < audioMixerGroup.Length; i++)
                {
                    audioMixerGroup[i] = settings.audioMixerGroup[i].CreateRuntime();
                }
            }
            if (settings.sprite.Length > 0)
            {
                sprite = new SchematicRuntimeResource<SchematicSprite, Sprite>[settings.sprite.Length];
                for (int i = 0; i < sprite.Length; i++)
                {
                    sprite[i] = settings.sprite[i].CreateRuntime();
                }
            }
            if (settings.texture.Length > 0)
            {
                texture = new SchematicRuntimeResource<SchematicTexture, Texture>[settings.texture.Length];
                for (int i = 0; i < texture.Length; i++)
                {
                    texture[i] = settings.texture[i].CreateRuntime();
                }
            }
            if (settings.material.Length > 0)
            {
                material = new SchematicRuntimeResource<SchematicMaterial, Material>[settings.material.Length];
                for (int i = 0; i < material.Length; i++)
                {
                    material[i] = settings.material[i].CreateRuntime();
                }
            }
            if (settings.physicMaterial.Length > 0)
            {
                physicMaterial = new SchematicRuntimeResource<SchematicPhysicMaterial, PhysicMaterial>[settings.physicMaterial.Length];
                for (int i = 0; i < physicMaterial.Length; i++)
                {
                    physicMaterial[i] = settings.physicMaterial[i].CreateRuntime();
                }
            }
            if (settings.physicsMaterial2D.Length > 0)
            {
                physicsMaterial2D = new SchematicRuntimeResource<SchematicPhysicsMaterial2D, PhysicsMaterial2D>[settings.physicsMaterial2D.Length];
                for (int i = 0; i < physicsMaterial2D.Length; i++)
                {
                    physicsMaterial2D[i] = settings.physicsMaterial2D[i].CreateRuntime();
                }
            }
        }
        /// <summary>
        /// Set Prefabs add them to runtime
        /// </summary>
        public virtual void SetPrefabs(SchematicPrefab[] newPrefabs)
        {
            // Replaces runtime prefabs in place, up to the current array length. With 3 existing
            // and 2 new, entries 0 and 1 are replaced and entry 2 is kept; extra new entries are
            // ignored, and a null array is left alone.
            if (prefab != null)
            {
                for (int i = 0; i < prefab.Length; i++)
                {
                    if (i < newPrefabs.Length)
                    {
                        prefab[i] = newPrefabs[i].CreateRuntime();
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Set audio clips and add them to runtime
        /// </summary>
        public virtual void SetAudioClips(SchematicAudioClip[] newAudioClip)
        {
            // Same positional replacement as SetPrefabs, for audio clips.
            if (audioClip != null)
            {
                for (int i = 0; i < audioClip.Length; i++)
                {
                    if (i < newAudioClip.Length)
                    {
                        audioClip[i] = newAudioClip[i].CreateRuntime();
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Overwrites the runtime resources if they should with the machines resources
        /// </summary>
        protected virtual void CheckMachineResources(MachineResourcesSetting resources)
        {
            // For every resource type, entry i is overwritten only where the machine has an entry
            // i with useOwn set. When the machine list is shorter, the remaining entries keep the
            // schematic's own resources.
            if (prefab != null)
            {
                for (int i = 0; i < prefab.Length; i++)
                {
                    if (i < resources.prefab.Length && resources.prefab[i].useOwn)
                    {
                        prefab[i].Set(resources.prefab[i].prefabs);
                    }
                }
            }
            if (audioClip != null)
            {
                for (int i = 0; i < audioClip.Length; i++)
                {
                    if (i < resources.audioClip.Length && resources.audioClip[i].useOwn)
                    {
                        audioClip[i].Set(resources.audioClip[i].clips);
                    }
                }
            }
            if (audioMixer != null)
            {
                for (int i = 0; i < audioMixer.Length; i++)
                {
                    if (i < resources.audioMixer.Length && resources.audioMixer[i].useOwn)
                    {
                        audioMixer[i].Set(resources.audioMixer[i].mixers);
                    }
                }
            }
            if (audioMixerGroup != null)
            {
                for (int i = 0; i < audioMixerGroup.Length; i++)
                {
                    if (i < resources.audioMixerGroup.Length && resources.audioMixerGroup[i].useOwn)
                    {
                        audioMixerGroup[i].Set(resources.audioMixerGroup[i].mixerGroups);
                    }
                }
            }
            if (sprite != null)
            {
                for (int i = 0; i < sprite.Length; i++)
                {
                    if (i < resources.sprite.Length && resources.sprite[i].useOwn)
                    {
                        sprite[i].Set(resources.sprite[i].sprites);
                    }
                }
            }
            if (texture != null)
            {
                for (int i = 0; i < texture.Length; i++)
                {
                    if (i < resources.texture.Length && resources.texture[i].useOwn)
                    {
                        texture[i].Set(resources.texture[i].textures);
                    }
                }
            }
            if (material != null)
            {
                for (int i = 0; i < material.Length; i++)
                {
                    if (i < resources.material.Length && resources.material[i].useOwn)
                    {
                        material[i].Set(resources.material[i].materials);
                    }
                }
            }
            if (physicMaterial != null)
            {
                for (int i = 0; i < physicMaterial.Length; i++)
                {
                    if (i < resources.physicMaterial.Length && resources.physicMaterial[i].useOwn)
                    {
                        physicMaterial[i].Set(resources.physicMaterial[i].materials);
                    }
                }
            }
            if (physicsMaterial2D != null)
            {
                for (int i = 0; i < physicsMaterial2D.Length; i++)
                {
                    if (i < resources.physicsMaterial2D.Length && resources.physicsMaterial2D[i].useOwn)
                    {
                        physicsMaterial2D[i].Set(resources.physicsMaterial2D[i].materials);
                    }
                }
            }
        }
        #endregion StartSetup
        #region End
        /// <summary>
        /// End Schematic, when needed runs End Branch
        /// </summary>
        protected virtual void EndSchematic()
        {
            // Ending waits while any continue, staged continue or lock node remains; Tick calls
            // this again once they drain.
            if ((continueNodes == null || continueNodes.Count == 0) && (addContinueNodes == null || addContinueNodes.Count == 0) && (lockNodes == null || lockNodes.Count == 0))
            {
                // A stopped run jumps to the stop slot, and a normal run jumps to the end slot.
                // Both switch to Ending, so when that branch runs off the graph this method is
                // reached again with neither condition true and goes on to EndSetup. In Ending,
                // nodes execute under the normal active rule, not the stop rule.
                if (settings.useEndSlots && SchematicState.Stopping == state && settings.stopIndex != -1)
                {
                    state = SchematicState.Ending;
                    currentNodeIndex = settings.stopIndex;
                    ExecuteNextNode();
                }
                else if (settings.useEndSlots && SchematicState.Running == state && settings.endIndex != -1)
                {
                    state = SchematicState.Ending;
                    currentNodeIndex = settings.endIndex;
                    ExecuteNextNode();
                }
                else
                {
                    EndSetup();
                }
            }
            else
            {
                endAfterNodes = true;
            }
        }

        /// <summary>
        /// Setup Schematic after End
        /// </summary>
        protected virtual void EndSetup()
        {
            // The starter is saved and cleared, and the state becomes Finished, before any
            // callback runs. A starter that plays this schematic again from SchematicFinished is
            // therefore not rejected as executing.
            ISchematicStarter savedStarter = starter;
            starter = null;
            state = SchematicState.Finished;
            stopFlag = false;
            timeRunning = false;
            if (settings.closeAllDialogues)
            {
                CloseAllUIBoxes();
            }
            if (settings.destroyPrefabs)
            {
                if (prefab != null)
                {
                    for (int i = 0; i < prefab.Length; i++)
                    {
                        prefab[i].Destroy(-1, -1, settings.removePrefabSaver);
                    }
                }
            }
            // ClearRun runs at the end as well as the start, so cleared data does not linger
            // between runs.
            ClearRun();
            if (settings.blockPlayer)
            {
                Maki.Control.SetBlockPlayer(-1, true);
            }
            if (settings.blockCamera)
            {
                Maki.Control.SetBlockCamera(-1, true);
            }
            // Releases the extra blocks counted by DoPlayerBlock and DoCameraBlock, only when
            // their totals are positive.
            if (settings.clearBlocks)
            {
                if (playerBlocks > 0)
                {
                    Maki.Control.SetBlockPlayer(-playerBlocks, true);
                }
                if (cameraBlocks > 0)
                {
                    Maki.Control.SetBlockCamera(-cameraBlocks, true);
                }
            }
            // Callbacks run in the order they were added, and the list is emptied so they do not
            // fire on the next run.
            if (notify != null && notify.Count > 0)
            {
                for (int i = 0; i < notify.Count; i++)
                {
                    notify[i]();
                }
                notify.Clear();
            }
            // Leaves the same list, by the same method, that PlaySchematic used to register.
            if (isPriority)
            {
                if (MachineUpdateType.Update == updateType)
                {
                    Maki.MachineHandler.UpdateMachines.RemovePriority(this);
                }
                else if (MachineUpdateType.LateUpdate == updateType)
                {
                    Maki.MachineHandler.LateUpdateMachines.RemovePriority(this);
                }
                else if (MachineUpdateType.FixedUpdate == updateType)
                {
                    Maki.MachineHandler.FixedUpdateMachines.RemovePriority(this);
                }
            }
            else
            {
                if (MachineUpdateType.Update == updateType)
                {
                    Maki.MachineHandler.UpdateMachines.Remove(this);
                }
                else if (MachineUpdateType.LateUpdate == updateType)
                {
                    Maki.MachineHandler.LateUpdateMachines.Remove(this);
                }
                else if (MachineUpdateType.FixedUpdate == updateType)
                {
                    Maki.MachineHandler.FixedUpdateMachines.Remove(this);
                }
            }
            if (isBlocking)
            {
                Maki.Control.SetMachineBlock(-1);
            }
            // The starter is told last, after blocks are released and the schematic has left the
            // update list.
            if (savedStarter != null && ComponentHelper.IsAlive(savedStarter))
            {
                savedStarter.SchematicFinished(this);
            }
            calledSchematic = null;
            if (markDestroyMachineObject)
            {
                if (machineObjectActor != null)
                {
                    machineObjectActor.DestroyAdded();
                }
            }
        }

        /// <summary>
        /// Clear Runtime Data
        /// </summary>
        protected virtual void ClearRun()
        {
            // Applies only the clear flags from settings. The visited set for stopping is always
            // emptied.
            if (variableHandler != null && settings.clearVariables)
            {
                variableHandler.Clear();
            }
            if (selectedData != null && settings.clearSelectedData)
            {
                selectedData.Clear();
            }
            if (settings.clearActors && actor != null)
            {
                for (int i = 0; i < actor.Length; i++)
                {
                    actor[i].Clear();
                }
            }
            if (settings.clearPrefabs && prefab != null)
            {
                for (int i = 0; i < prefab.Length; i++)
                {
                    prefab[i].Clear();
                }
            }
            if (stopVisited != null)
            {
                stopVisited.Clear();
            }
        }

        /// <summary>
        /// Completly clear all Resources
        /// </summary>
        public virtual void Clear()
        {
            // Clears unconditionally, regardless of settings, and also drops the machine and
            // starting actors. It does not unregister the schematic or touch the other resource
            // arrays.
            if (variableHandler != null)
            {
                variableHandler.Clear();
            }
            if (selectedData != null)
            {
                selectedData.Clear();
            }
            machineObjectActor = null;
            startingObjectActor = null;
            if (actor != null)
            {
                for (int i = 0; i < actor.Length; i++)
                {
                    actor[i].Clear();
                }
            }
            if (prefab != null)
            {
                for (int i = 0; i < prefab.Length; i++)
                {
                    prefab[i].Clear();
                }
            }
        }
        #endregion End

        #region Start Conditions
        /// <summary>
        /// Asks the starter whether a restart is allowed, passing the starting object's first
        /// GameObject or null.
        /// </summary>
        public virtual bool CheckStartConditions()
        {
            // A null or dead starter, or one that is not a machine component, always counts as
            // passing.
            if (starter != null && ComponentHelper.IsAlive(starter))
            {
                if ((starter is BaseMachineComponent && !((BaseMachineComponent)starter).CanRestart(startingObjectActor != null ? startingObjectActor.GetFirst(this) : null)) || (starter is AnimationStateMachineComponent && !((AnimationStateMachineComponent)starter).CanRestart(startingObjectActor != null ? startingObjectActor.GetFirst(this) : null)))
                {
                    return false;
                }
            }
            
            return true;
        }
        #endregion Start Conditions

        #region Handle Nodes
        #region Executing nodes
        public virtual void SetCurrentRuntimeNode(ISchematicRuntimeNode runtimeNode)
        {
            currentRuntimeNode = runtimeNode;
        }
        public virtual void ExecuteNextNode()
        {
            // Does nothing unless Executing. An index outside the node array ends the schematic;
            // for example, a node whose next slot is -1 leads here and then to EndSchematic. When
            // a node calls NodeFinished from inside Execute, the calls nest, so a long immediate
            // chain deepens the stack until limitNodes defers it.
            currentRuntimeNode = null;
            if (Executing)
            {
                nodeFinished = false;
                if (currentNodeIndex >= 0 && currentNodeIndex < settings.node.Length)
                {
                    if (debug != null)
                    {
                        debug.AddNode(currentNodeIndex);
                    }

                    if (SchematicState.Stopping == state)
                    {
                        // While stopping, only nodes flagged executeOnStop run; all others are
                        // skipped through the loop guard.
                        if (settings.node[currentNodeIndex].executeOnStop)
                        {
                            settings.node[currentNodeIndex].Execute(this);
                        }
                        else
                        {
                            ExecuteNextNodeStop();
                        }
                    }
                    else
                    {
                        if (settings.node[currentNodeIndex].active)
                        {
                            settings.node[currentNodeIndex].Execute(this);
                        }
                        else
                        {
                            // An inactive node is skipped by following its first next slot, and
                            // the skip counts toward the node limit.
                            NodeFinished(settings.node[currentNodeIndex].GetNext(0));
                        }
                    }
                }
                else
                {
                    EndSchematic();
                }
            }
        }
        public virtual void ExecuteNextNodeStop()
        {
            if (stopVisited == null)
            {
                stopVisited = new HashSet<int>();
            }
            // The first time a node is skipped while stopping, the flow follows its first next
            // slot. A second visit ends the run; for example, with 2 → 3 → 2, nodes 2 and 3 are
            // passed and the return to 2 ends it.
            if (stopVisited.Contains(currentNodeIndex))
            {
                currentNodeIndex = -1;
                EndSchematic();
            }
            else
            {
                stopVisited.Add(currentNodeIndex);
                NodeFinished(settings.node[currentNodeIndex].GetNext(0));
            }
        }
        public virtual void NodeFinished(int next)
        {
            // Past the limit, the next node is handed to a zero timer, so it runs on the next Tick
            // with a fresh counter. With maxNodes 100, 101 transitions go straight through, and
            // the 102nd is deferred.
            if (settings.limitNodes && nodeCounter > settings.maxNodes)
            {
                nodeFinished = true;
                StartTime(0, next);
            }
            else
            {
                nodeCounter++;
                currentNodeIndex = next;
                ExecuteNextNode();
            }
        }
        public virtual void WaitForNode(ISchematicRuntimeNode waitNode, float t, int nextFail)
        {
            this.waitNode = waitNode;

            // t == -1 means the wait has no timeout: time is held at 1 and never decremented. Any
            // other t is a timeout, after which the flow goes to nextFail unless waitNode changes
            // the index.
            if (t == -1)
            {
                noTimeDecrease = true;
                StartTime(1, nextFail);
            }
            else
            {
                StartTime(t, nextFail);
            }
        }
        public virtual void SetNextNode(int next)
        {
            // Sets the index used when a running timer ends or a caller later resumes; it does not
            // execute anything.
            currentNodeIndex = next;
        }
        public virtual void StartTime(float time, int next)
        {
            if (debug != null)
            {
                debug.SetMaxTime(time);
            }
            // Every timer resets the node counter. time 0 resumes on the next Tick, and
            // nodeFinished is left as it was.
            nodeCounter = 0;
            this.time = time;
            currentNodeIndex = next;
            timeRunning = true;
        }
        public virtual void StartContinue(float time, ISchematicRuntimeNode node)
        {
            // Both lists are created together, so the AddRange in Tick always has a target. The
            // new entry is staged and joins continueNodes on the next Tick.
            if (addContinueNodes == null)
            {
                addContinueNodes = new List<ContinueAfterTime>();
            }
            if (continueNodes == null)
            {
                continueNodes = new List<ContinueAfterTime>();
            }
            addContinueNodes.Add(new ContinueAfterTime(time, node));
        }
        public virtual void AddLockNode(ISchematicRuntimeNode node)
        {
            if (lockNodes == null)
            {
                lockNodes = new List<ISchematicRuntimeNode>();
            }
            // Duplicates are allowed, and RemoveLockNode removes a single occurrence.
            lockNodes.Add(node);
        }
        public virtual void RemoveLockNode(ISchematicRuntimeNode node)
        {
            if (lockNodes != null)
            {
                lockNodes.Remove(node);
            }
        }
        #endregion Executing nodes
        #region Updating Nodes
        /// <summary>
        /// Tells the Schematic to update, call internaly
        /// </summary>
        public virtual void Tick()
        {
            // Runs while the game is not paused, or at any time when inPause is set.
            if (inPause || !Maki.Game.Paused)
            {
                if (Executing)
                {
                    float deltaTime = GetDeltaTime();
                    // Auto-stop checks are skipped once stopping. With a period of 1 and a delta
                    // of 0.3, the countdown goes 0.7, 0.4, 0.1, -0.2, so the check happens on the
                    // fourth Tick and the countdown resets to 1.
                    if (SchematicState.Stopping != state && autoStopCheckTime >= 0)
                    {
                        autoStopTimeout -= deltaTime;
                        if (autoStopTimeout <= 0)
                        {
                            autoStopTimeout = autoStopCheckTime;
                            if (!CheckStartConditions())
                            {
                                Stop();
                            }
                        }
                    }
                    if (timeRunning)
                    {
                        if (SchematicState.Stopping == state)
                        {
                            // A stop forces the timer below zero, so any wait, even one without a
                            // timeout, ends on this Tick.
                            time = -1;
                        }
                        if (!noTimeDecrease)
                        {
                            time -= deltaTime;
                        }
                        if (waitNode != null)
                        {
                            // The wait node can set currentNodeIndex by ref. When it reports
                            // success, time drops to 0 and the flow resumes at once. Otherwise,
                            // once time is used up, Failed gets the chance to pick the fail path.
                            if (waitNode.Tick(deltaTime, ref currentNodeIndex))
                            {
                                time = 0;
                            }
                            else
                            {
                                if (time <= 0)
                                {
                                    waitNode.Failed(ref currentNodeIndex);
                                }
                            }
                        }
                        if (debug != null)
                        {
                            debug.SetTime(time);
                        }
                        // When the timer ends, the wait state is reset before moving on, so a node
                        // started from here can start a new timer.
                        if (time <= 0)
                        {
                            timeRunning = false;
                            if (isRestarting)
                            {
                                isRestarting = false;
                                InitDebug();
                            }
                            noTimeDecrease = false;
                            waitNode = null;

                            // After a node-limit deferral the next index is already set, so the
                            // node runs directly. Other timers go through NodeFinished, which
                            // counts the step.
                            if (nodeFinished)
                            {
                                ExecuteNextNode();
                            }
                            else
                            {
                                NodeFinished(currentNodeIndex);
                            }
                        }
                    }
                    // Staged continue nodes are merged before the loop, so the loop never changes
                    // the list it is iterating.
                    if (addContinueNodes != null && addContinueNodes.Count > 0)
                    {
                        continueNodes.AddRange(addContinueNodes);
                        addContinueNodes.Clear();
                    }
                    if (continueNodes != null && continueNodes.Count > 0)
                    {
                        for (int i = 0; i < continueNodes.Count; i++)
                        {
                            if (continueNodes[i].DoContinue(deltaTime))
                            {
                                // Decrementing i after RemoveAt makes the loop visit the element
                                // that moved into the freed slot.
                                continueNodes.RemoveAt(i--);
                            }
                        }
                    }
                    // The staged list was merged above, so only continueNodes and lockNodes need
                    // to be empty before the deferred end goes ahead.
                    if (endAfterNodes && (continueNodes == null || continueNodes.Count == 0) && (lockNodes == null || lockNodes.Count == 0))
                    {
                        endAfterNodes = false;
                        EndSchematic();
                    }
                }
                else if (SchematicState.Starting == state)
                {
                    // Handles the priority play path, which leaves the state at Starting and waits
                    // for this call to start nodes.
                    Start();
                }
            }
        }
        #endregion Updating Nodes
        #endregion Handle Nodes

        #region Get Runtime Settings
        #region Actors
        /// <summary>
        /// Returns an Actor at an Index
        /// </summary>
        public virtual SchematicRuntimeActor GetActor(int index)
        {
            // Every indexed getter below returns null (or "" for names, false for ContainsTexture)
            // when the array is null or the index is out of range, and setters then do nothing.
            if (actor != null && index >= 0 && index < actor.Length)
            {
                return actor[index];
            }
            return null;
        }
        #region Content
        /// <summary>
        /// Returns the content of an Actor at an Index
        /// </summary>
        public virtual IContent GetActorContent(int index)
        {
            if (actor != null && index >= 0 && index < actor.Length)
            {
                return actor[index].GetContent(this);
            }
            return null;
        }
        /// <summary>
        /// Returns the name of an Actor at an Index
        /// </summary>
        public virtual string GetActorName(int index)
        {
            if (actor != null && index >= 0 && index < actor.Length)
            {
                return actor[index].GetName(this);
            }
            return "";
        }
        /// <summary>
        /// Returns the short name of an Actor at an Index
        /// </summary>
        public virtual string GetActorShortName(int index)
        {
            if (actor != null && index >= 0 && index < actor.Length)
            {
                return actor[index].GetShortName(this);
            }
            return "";
        }
        /// <summary>
        /// Replace Custom Text Codes of an Actor at an Index
        /// </summary>
        public virtual void ReplaceActorTextCodes(UIText text, int index)
        {
            if (actor != null && index >= 0 && index < actor.Length)
            {
                actor[index].ReplaceCustomTextCodes(this, text);
            }
        }
        #endregion Content
        #region Body Part
        /// <summary>
        /// Returns the portrait of an Actor at an Index
        /// </summary>
        public virtual IPortrait GetActorPortrait(int index, PortraitTypeAsset portraitType)
        {
            if (actor != null && index >= 0 && index < actor.Length)
            {
                return actor[index].GetPortrait(portraitType, this);
            }
            return null;
        }
        #endregion Body Part
        #region GameObject
        /// <summary>
        /// Returns the Unity GameObject of an Actor at an Index
        /// </summary>
        public virtual GameObject GetFirstActorObject(int index)
        {
            if (actor != null && index >= 0 && index < actor.Length)
            {
                return actor[index].GetFirst(this);
            }
            return null;
        }
        /// <summary>
        /// Returns the Unity GameObject of an Actor at an Index
        /// </summary>
        public virtual List<GameObject> GetActorObject(int index)
        {
            if (actor != null && index >= 0 && index < actor.Length)
            {
                return actor[index].Get(this);
            }
            return null;
        }
        /// <summary>
        /// Called by schematic when the MachineObject is changed
        /// </summary>
        public virtual void ReFindActors()
        {
            if (actor != null)
            {
                // Each actor's Find is passed the machine object's first GameObject, or null when
                // there is no machine object.
                GameObject machine = machineObjectActor != null ? machineObjectActor.GetFirst(this) : null;
                for (int i = 0; i < actor.Length; i++)
                {
                    actor[i].Find(machine, this);
                }
            }
        }
        #endregion GameObject
        #endregion Actors

        #region Prefabs
        /// <summary>
        /// Returns the spanwed object at the index, access it by spawned id
        /// </summary>
        public virtual GameObject SpawnPrefab(int index, bool usePrefabPosition, Vector3 position, bool usePrefabRotation, Vector3 rotation, bool keepReference, bool addPrefabSaver)
        {
            if (prefab != null && index >= 0 && index < prefab.Length)
            {
                // Forwards to the runtime prefab at this index with all placement and reference
                // options unchanged.
                return prefab[index].Spawn(usePrefabPosition, position, usePrefabRotation, rotation, keepReference, addPrefabSaver);
            }
            return null;
        }
        /// <summary>
        /// Remove a spawned object at the index, access it by spawned id
        /// </summary>
        public virtual void RemovePrefab(int index, int spawnID)
        {
            if (prefab != null && index >= 0 && index < prefab.Length)
            {
                prefab[index].Remove(spawnID);
            }
        }
        /// <summary>
        /// Destroy a spawned object at the index, access it by spawned id
        /// </summary>
        /// <param name="index">Index of the prefab</param>
        /// <param name="spawnID">Row of stored overriden prefabs</param>
        /// <param name="time">Time delay in seconds</param>
        /// <param name="removePrefabSaver">If true a prefab saver will be removed</param>
        public virtual void DestroyPrefab(int index, int spawnID, float time, bool removePrefabSaver)
        {
            if (prefab != null && index >= 0 && index < prefab.Length)
            {
                prefab[index].Destroy(spawnID, time, removePrefabSaver);
            }
        }
        /// <summary>
        /// Add a game object to a prefab Index
        /// </summary>
        public virtual void AddSpawnedPrefab(int index, GameObject gameObject)
        {
            if (prefab != null && index >= 0 && index < prefab.Length)
            {
                prefab[index].AddSpawned(gameObject);
            }
        }
        /// <summary>
        /// Get the first spawned game object at the prefab index and the specific spawned id
        /// </summary>
        public virtual GameObject GetFirstSpawnedPrefab(int index, int spawnID)
        {
            if (prefab != null && index >= 0 && index < prefab.Length)
            {
                return prefab[index].GetFirstSpawned(spawnID);
            }
            return null;
        }
        /// <summary>
        /// Get all spawned game objects at the prefab index and the specific spawned id
        /// </summary>
        public virtual List<GameObject> GetSpawnedPrefab(int index, int spawnID)
        {
            if (prefab != null && index >= 0 && index < prefab.Length)
            {
                return prefab[index].GetSpawned(spawnID);
            }
            return null;
        }
        /// <summary>
        /// Returns the prefab object at the specified index
        /// </summary>
        public virtual GameObject GetPrefab(int index)
        {
            if (prefab != null && index >= 0 && index < prefab.Length)
            {
                return prefab[index].Get();
            }
            return null;
        }
        #endregion Prefabs

        #region Resource
        /// <summary>
        /// Returns the audio clip at the specified index
        /// </summary>
        public virtual AudioClip GetAudioClip(int index)
        {
            if (audioClip != null && index >= 0 && index < audioClip.Length)
            {
                return audioClip[index].Get();
            }
            return null;
        }
        /// <summary>
        /// Returns the audio mixer at the specified index
        /// </summary>
        public virtual Audio.AudioMixer GetAudioMixer(int index)
        {
            if (audioMixer != null && index >= 0 && index < audioMixer.Length)
            {
                return audioMixer[index].Get();
            }
            return null;
        }
        /// <summary>
        /// Returns the audio mixer group at the specified index
        /// </summary>
        public virtual Audio.AudioMixerGroup GetAudioMixerGroup(int index)
        {
            if (audioMixerGroup != null && index >= 0 && index < audioMixerGroup.Length)
            {
                return audioMixerGroup[index].Get();
            }
            return null;
        }
        /// <summary>
        /// Returns the sprite at the specified index
        /// </summary>
        public virtual Sprite GetSprite(int index)
        {
            if (sprite != null && index >= 0 && index < sprite.Length)
            {
                return sprite[index].Get();
            }
            return null;
        }
        /// <summary>
        /// Returns the texture at the specified index
        /// </summary>
        public virtual Texture GetTexture(int index)
        {
            if (texture != null && index >= 0 && index < texture.Length)
            {
                return texture[index].Get();
            }
            return null;
        }
        /// <summary>
        /// Check if the Resource equals the Texture
        /// </summary>
        public virtual bool ContainsTexture(int index, Texture tex)
        {
            if (texture != null && index >= 0 && index < texture.Length)
            {
                // Delegates to the texture resource's own Contains check for the given texture.
                return texture[index].Contains(tex);
            }
            return false;
        }
        /// <summary>
        /// Sets a texture to stay in schematic
        /// </summary>
        public virtual void SetTexture(int index, Texture tex)
        {
            if (texture != null && index >= 0 && index < texture.Length)
            {
                // Set replaces the resource's texture, while AddTexture keeps earlier ones
                // alongside it.
                texture[index].Set(tex);
            }
        }
        /// <summary>
        /// Adds a texture to the Resource, it will formerly added texture till schematic end
        /// </summary>
        public virtual void AddTexture(int index, Texture tex)
        {
            if (texture != null && index >= 0 && index < texture.Length)
            {
                texture[index].Add(tex);
            }
        }
        /// <summary>
        /// Returns the material at the specified index
        /// </summary>
        public virtual Material GetMaterial(int index)
        {
            if (material != null && index >= 0 && index < material.Length)
            {
                return material[index].Get();
            }
            return null;
        }
        /// <summary>
        /// Returns the physic material at the specified index
        /// </summary>
        public virtual PhysicMaterial GetPhysicMaterial(int index)
        {
            if (physicMaterial != null && index >= 0 && index < physicMaterial.Length)
            {
                return physicMaterial[index].Get();
            }
            return null;
        }
        /// <summary>
        /// Returns the physics material 2D at the specified index
        /// </summary>
        public virtual PhysicsMaterial2D GetPhysicsMaterial2D(int index)
        {
            if (physicsMaterial2D != null && index >= 0 && index < physicsMaterial2D.Length)
            {
                return physicsMaterial2D[index].Get();
            }
            return null;
        }
        #endregion Resource
        #endregion Get Runtime Settings

        #region Other
        /// <summary>
        /// Change to another scene
        /// </summary>
        /// <param name="sceneChanger">The Object that changes the scene</param>
        /// <param name="keepMachineObjectAlive">The character needed to resolve Names or Loads in the Schematic will stay alive</param>
        /// <param name="spawnMachineObject">The character needed to resolve Names or Loads in the Schematic will spawn in the new scene</param>
        /// <param name="markDestroyMachineObject">mark the character to be destroyed by the schematic instead</param>
        /// <param name="next">The next node executed in the new scene</param>
        public virtual void ChangeScene(SceneChanger sceneChanger, bool keepMachineObjectAlive, bool spawnMachineObject, bool markDestroyMachineObject, int next)
        {
            // The next index is stored first. With a scene changer, the flow resumes there when
            // the changer calls back through ContinueAfterCall or SchematicFinished; without one,
            // it continues at once.
            currentNodeIndex = next;
            if (sceneChanger != null)
            {
                GameObject machineObject = null;
                if (machineObjectActor != null)
                {
                    machineObject = machineObjectActor.GetFirst(this);
                    this.markDestroyMachineObject = markDestroyMachineObject;
                    // keepMachineObjectAlive marks the machine object's added objects to survive
                    // the scene load. markDestroyMachineObject makes EndSetup destroy them later.
                    if (keepMachineObjectAlive)
                    {
                        machineObjectActor.DontDestroyOnLoadAdded();
                    }
                }
                // The machine object is spawned in the new scene only when it is both kept alive
                // and requested to spawn.
                sceneChanger.SetStarter(this, keepMachineObjectAlive && spawnMachineObject);
                sceneChanger.StartInteraction(machineObject);
            }
            else
            {
                NodeFinished(currentNodeIndex);
            }
        }

        #region Camera
        /// <summary>
        /// Initial Parent Account
        /// </summary>
        public virtual Transform InitialCamParent
        {
            get
            {
                return initialCamParent;
            }
        }
        /// <summary>
        /// Initial Position Account
        /// </summary>
        public virtual Vector3 InitialCamPosition
        {
            get
            {
                return initialCamPosition;
            }
        }
        /// <summary>
        /// Initial Rotation Account
        /// </summary>
        public virtual Quaternion InitialCamRotation
        {
            get
            {
                return initialCamRotation;
            }
        }
        /// <summary>
        /// Initial Field Of View Account
        /// </summary>
        public virtual float InitialFieldOfView
        {
            get
            {
                return initialFieldOfView;
            }
        }
        /// <summary>
        /// Initial Orthographic Size Account
        /// </summary>
        public virtual float InitialOrthographicSize
        {
            get
            {
                return initialOrthographicSize;
            }
        }
        /// <summary>
        /// Sets the Camera used for the Schematic, null to use Schematic Resolve
        /// </summary>
        public virtual void SetCamera(Camera camera)
        {
            this.camera = camera;
        }
        /// <summary>
        /// Get the Camera used for the Schematic
        /// </summary>
        public virtual Camera GetCamera()
        {
            // The result is cached. With settings.mainCamera the game camera is used; otherwise
            // the first camera whose tag or name, as chosen by settings.cameraTag, equals
            // settings.cameraName is used. When nothing matches, null is returned and the search
            // repeats on the next call.
            if (camera == null)
            {
                if (settings.mainCamera)
                {
                    camera = Maki.Game.Camera;
                }
                else
                {
                    Camera[] cameras;
                    cameras = Camera.allCameras;
                    for (int i = 0; i < cameras.Length; i++)
                    {
                        if ((settings.cameraTag && cameras[i].tag == settings.cameraName) || (!settings.cameraTag && cameras[i].name == settings.cameraName))
                        {
                            camera = cameras[i];
                            break;
                        }
                    }
                }
            }
            return camera;
        }
        /// <summary>
        /// Store the relevant camera values
        /// </summary>
        public virtual void StoreCameraPosition()
        {
            // GetCamera fills the camera field, which the lines below read directly.
            if (GetCamera() != null)
            {
                initialCamParent = camera.transform.parent;
                initialCamPosition = camera.transform.position;
                initialCamRotation = camera.transform.rotation;
                initialFieldOfView = camera.fieldOfView;
                initialOrthographicSize = camera.orthographicSize;
            }
        }
        /// <summary>
        /// Sets the camera values to be used when the schematic ends or is stopped
        /// </summary>
        public void SetInitialCameraPosition(Transform parent, Vector3 position, Quaternion rotation, float fieldOfView, float orthographicSize)
        {
            initialCamParent = parent;
            initialCamPosition = position;
            initialCamRotation = rotation;
            initialFieldOfView = fieldOfView;
            initialOrthographicSize = orthographicSize;
        }
        /// <summary>
        /// Reset the camera values to thoses that were stored when the schematic started
        /// </summary>
        public virtual void ResetCameraPosition()
        {
            // Uses only the cached camera. If GetCamera or SetCamera was never called, nothing is
            // reset.
            if (camera != null)
            {
                camera.transform.SetParent(initialCamParent);
                camera.transform.SetPositionAndRotation(initialCamPosition, initialCamRotation);
                camera.fieldOfView = initialFieldOfView;
                camera.orthographicSize = initialOrthographicSize;
            }
        }
        /// <summary>
        /// Should the schematic do camera animations
        /// </summary>
        public virtual bool PerformCamera
        {
            get
            {
                // Always true here.
                return true;
            }
        }
        #endregion Camera

        #region Schematic Starter
        public virtual void ContinueAfterCall()
        {
            // Resumes at the stored index through NodeFinished, so the step counts toward the node
            // limit.
            calledSchematic = null;
            NodeFinished(currentNodeIndex);
        }
        public virtual void SchematicFinished(Schematic schematic)
        {
            // The finished schematic passed in is not inspected; the flow simply resumes at
            // currentNodeIndex.
            calledSchematic = null;
            NodeFinished(currentNodeIndex);
        }
        #endregion Schematic Starter

        #region UI Box
        public virtual void AddUIBox(IUIBox box)
        {
            if (uiBox == null)
            {
                uiBox = new List<IUIBox>();
            }

            // A box already in the list is not added again.
            if (!uiBox.Contains(box))
            {
                uiBox.Add(box);
            }
        }
        public virtual void RemoveUIBox(IUIBox box)
        {
            if (uiBox != null)
            {
                if (uiBox.Contains(box))
                {
                    uiBox.Remove(box);
                }
            }
        }

        public virtual void CloseAllUIBoxes()
        {
            if (uiBox != null)
            {
                for (int i = 0; i < uiBox.Count; i++)
                {
                    // Only boxes that are still active are closed, and their Control is cleared
                    // before Close. The list is emptied either way.
                    if (UIBoxSetting.IsActive(uiBox[i]))
                    {
                        uiBox[i].Control = null;
                        uiBox[i].Close();
                    }
                }
                uiBox.Clear();
            }
        }

        #endregion UI Box
        #endregion Other
    }
}
