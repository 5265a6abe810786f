/*
 * Starts another schematic asset as its own machine from inside a running schematic, configured by
 * the serialized fields of SchematicMachineStart. The outer Start builds a new Schematic on every
 * call. The nested Runtime, made by CreateRuntime, keeps schematics across calls: one instance in
 * Single and Blocking mode, or a main instance plus a growing pool in Multi mode, and it clears a
 * reused one before starting it. Both paths then run the same setup in the same order: share or
 * copy variables, share selected data, register notify, set InPause, apply resource overrides, and
 * call PlaySchematic with or without a priority. The calling schematic supplies the variables, the
 * selected data and the input ID.
 */
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics
{
    /// <summary>
    /// Starts another schematic asset as a machine, optionally sharing variables and selected data
    /// with the calling schematic.
    /// </summary>
    public class SchematicMachineStart : BaseData
    {
        /// <summary>
        /// Both Start methods build their schematic from StoredAsset; when it is null, the outer
        /// Start only invokes notify and starts nothing.
        /// </summary>
        [EditorHelp("Schematic Asset", "Select the schematic asset that will be used.")]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>
        /// Only Runtime tells Single and Multi apart; both Start methods pass PlaySchematic just a
        /// flag that is true for Blocking.
        /// </summary>
        [EditorHelp("Execution Type", "Select how the machine will be executed:\n" +
            "- Single: The machine can be executed once at the same time, i.e. it can't be executed again while it's already running.\n" +
            "- Multi: The machine can be executed multiple times at the same time.\n" +
            "- Blocking: The machine can be executed once at the same time, other 'Blocking' machines can't be executed while the machine is running.")]
        public MachineExecutionType executionType = MachineExecutionType.Single;
        [EditorHelp("Update Type", "Select in which frame update function the machine will be updated.")]
        public MachineUpdateType updateType = MachineUpdateType.Update;
        [EditorHelp("In Pause", "The machine will also be upated when the game is paused.")]
        public bool inPause = false;
        [EditorHelp("Set Priority", "Set a priority for the started machine.")]
        public bool setPriority = false;
        /// <summary>
        /// Only read when setPriority is true, which selects the PlaySchematic overload that takes
        /// a priority; otherwise this value is ignored.
        /// </summary>
        [EditorCondition("setPriority", true)]
        [EditorEndCondition]
        [EditorHelp("Priority", "The priority of the started machine.\n" +
            "The priority of machines decides which machine will be performed before other machines.\n" +
            "Machines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.")]
        public int priority = 0;
        /// <summary>
        /// Resolved anew against the calling schematic on each start through GetInputID, so one
        /// setting can yield different input IDs for different callers.
        /// </summary>
        public SchematicInputID inputID = new SchematicInputID();
        [EditorSeparator]
        [EditorHelp("Share Local Variables", "The started machine will share the local variables with this schematic.")]
        public bool shareVariables = false;
        /// <summary>
        /// Only read when shareVariables is true; with sharing off, this flag has no effect.
        /// </summary>
        [EditorCondition("shareVariables", true)]
        [EditorIndent]
        [EditorEndCondition]
        [EditorHelp("Copy Variables", "The called machine will copy the variables, not use the same set.\n" +
            "If disabled, the actual variables will be shared - changing the variable in the called machine will also change it in this schematic.")]
        public bool copyVariables = false;
        [EditorHelp("Share Selected Data", "The started machine will share the local selected data with this schematic.")]
        public bool shareSelectedData = false;
        /// <summary>
        /// Each call returns a separate Runtime with its own main instance and pool, so two
        /// runtimes of one setting never reuse each other's schematics.
        /// </summary>
        public Runtime CreateRuntime()
        {
            return new Runtime(this);
        }
        /// <summary>
        /// Creates a fresh schematic on every call, so the execution type's single or multi reuse
        /// only applies through Runtime. If the asset is missing, notify is still called so the
        /// caller doesn't wait forever.
        /// </summary>
        public virtual void Start(Schematic schematic, ISchematicStarter starter, object machineObject, object startingObject, SchematicResourceOverrides resourceOverrides, Notify notify)
        {
            if (null != schematicAsset.StoredAsset)
            {
                var tmpSchematic = new Schematic(schematicAsset.StoredAsset);
                // With sharing off, no variables are assigned, and the new schematic keeps
                // whatever the Schematic constructor gave it.
                if (shareVariables)
                {
                    // With copying, the started machine gets its own copy, so its changes don't
                    // reach the calling schematic; otherwise both share one handler.
                    tmpSchematic.Variables = copyVariables ? new VariableHandler(schematic.Variables) : schematic.Variables;
                }
                if (shareSelectedData)
                {
                    tmpSchematic.SelectedData = schematic.SelectedData;
                }
                if(null != notify)
                {
                    tmpSchematic.Notify(notify);
                }
                tmpSchematic.InPause = inPause;
                // Overrides are applied after variables, selected data, notify and InPause are
                // set, right before the machine is played.
                if(null != resourceOverrides)
                {
                    resourceOverrides.UseOverrides(tmpSchematic);
                }
                if(setPriority)
                {
                    // Only Blocking is passed through as a flag; Single and Multi both pass false
                    // here.
                    tmpSchematic.PlaySchematic(priority, schematic, starter, machineObject, startingObject, MachineExecutionType.Blocking == executionType, updateType, inputID.GetInputID(schematic));
                }
                else
                {
                    tmpSchematic.PlaySchematic(schematic, starter, machineObject, startingObject, MachineExecutionType.Blocking == executionType, updateType, inputID.GetInputID(schematic));
                }
            }
            else if(null != notify)
            {
                notify();
            }
        }
        /// <summary>
        /// Describes this step by its asset source alone; execution type, priority and sharing
        /// options don't appear in the text.
        /// </summary>
        public override string ToString()
        {
            return schematicAsset.ToString();
        }
        /// <summary>
        /// Keeps schematic instances between starts so they can be reused instead of created for
        /// each call.
        /// </summary>
        public class Runtime
        {
            /// <summary>
            /// Held by reference, so later edits to the SchematicMachineStart fields take effect on
            /// the next start through this Runtime.
            /// </summary>
            protected SchematicMachineStart setting;
            /// <summary>
            /// Main instance used by every mode, created on the first start.
            /// </summary>
            protected Schematic schematicInstance;
            /// <summary>
            /// Overflow pool used only in Multi mode; it stays null until a start finds the main
            /// instance executing.
            /// </summary>
            protected List<Schematic> schematicInstances;
            public Runtime(SchematicMachineStart setting)
            {
                this.setting = setting;
            }
            public virtual SchematicMachineStart Setting
            {
                get { return setting; }
            }
            /// <summary>
            /// These flags read executionType on each access, so they follow later changes to the
            /// setting.
            /// </summary>
            public bool IsSingle
            {
                get { return setting.executionType == MachineExecutionType.Single; }
            }
            public bool IsMulti
            {
                get { return MachineExecutionType.Multi == setting.executionType; }
            }
            public bool IsBlocking
            {
                get { return MachineExecutionType.Blocking == setting.executionType; }
            }
            /// <summary>
            /// Returns the first pooled instance that isn't executing, or null when all are busy.
            /// </summary>
            protected virtual Schematic GetFreeSchematic()
            {
                // Scans in insertion order, so the oldest idle pooled instance is reused first.
                for(int i=0; i<schematicInstances.Count; i++)
                {
                    if(!schematicInstances[i].Executing)
                    {
                        return schematicInstances[i];
                    }
                }
                return null;
            }
            /// <summary>
            /// Same as the full overload with no resource overrides.
            /// </summary>
            public virtual void Start(Schematic schematic, ISchematicStarter starter, object machineObject, object startingObject, Notify notify)
            {
                Start(schematic, starter, machineObject, startingObject, null, notify);
            }
            public virtual void Start(Schematic schematic, ISchematicStarter starter, object machineObject, object startingObject, SchematicResourceOverrides resourceOverrides, Notify notify)
            {
                // Example in Multi mode: three overlapping starts use the main instance, then
                // create the pool with instance A, then find A busy and add B. A later start after
                // all have finished reuses the main instance, and the pool keeps A and B for later
                // overflow.
                Schematic tmpInstance = null;
                // Multi mode uses the main instance while it's idle and otherwise takes a pooled
                // instance, growing the pool only when every instance is busy.
                if(MachineExecutionType.Multi == setting.executionType)
                {
                    if(null == schematicInstance)
                    {
                        schematicInstance = new Schematic(setting.schematicAsset.StoredAsset);
                        tmpInstance = schematicInstance;
                    }
                    else if(schematicInstance.Executing)
                    {
                        if(null == schematicInstances)
                        {
                            // The first overflow start creates the pool with a new instance,
                            // without checking the pool for a free one.
                            schematicInstances = new List<Schematic>();
                            tmpInstance = new Schematic(setting.schematicAsset.StoredAsset);
                            schematicInstances.Add(tmpInstance);
                        }
                        else
                        {
                            tmpInstance = GetFreeSchematic();
                            if(null != tmpInstance)
                            {
                                // A reused instance is cleared before its settings are reapplied,
                                // so state from its last run doesn't carry over.
                                tmpInstance.Clear();
                            }
                            else
                            {
                                tmpInstance = new Schematic(setting.schematicAsset.StoredAsset);
                                schematicInstances.Add(tmpInstance);
                            }
                        }
                    }
                    else
                    {
                        // The main instance is preferred whenever it is idle, even if pooled
                        // instances are also idle.
                        schematicInstance.Clear();
                        tmpInstance = schematicInstance;
                    }
                }
                else
                {
                    // Single and Blocking always reuse one instance and clear it; a start while
                    // it's still executing is skipped.
                    if(null == schematicInstance)
                    {
                        schematicInstance = new Schematic(setting.schematicAsset.StoredAsset);
                    }
                    else if(schematicInstance.Executing)
                    {
                        // The running instance isn't restarted; the caller's notify is registered
                        // on it instead, so it is tied to that existing run.
                        if(null != notify)
                        {
                            schematicInstance.Notify(notify);
                        }
                        // The starter is told at once that the still-running instance finished,
                        // though no new run was started. IsAlive skips this call when the starter
                        // isn't alive.
                        if(ComponentHelper.IsAlive(starter))
                        {
                            starter.SchematicFinished(schematicInstance);
                        }
                        return;
                    }
                    else
                    {
                        schematicInstance.Clear();
                    }
                    tmpInstance = schematicInstance;
                }
                // From here all modes share one setup, which mirrors the outer Start step for
                // step; keep both in sync when changing either.
                if(setting.shareVariables)
                {
                    tmpInstance.Variables = setting.copyVariables ? new VariableHandler(schematic.Variables) : schematic.Variables;
                }
                if (setting.shareSelectedData)
                {
                    tmpInstance.SelectedData = schematic.SelectedData;
                }
                if (null != notify)
                {
                    tmpInstance.Notify(notify);
                }
                // Set on every start, so a reused instance takes the current inPause value.
                tmpInstance.InPause = setting.inPause;
                if (null != resourceOverrides)
                {
                    resourceOverrides.UseOverrides(tmpInstance);
                }
                if (setting.setPriority)
                {
                    tmpInstance.PlaySchematic(setting.priority, schematic, starter, machineObject, startingObject, MachineExecutionType.Blocking == setting.executionType, setting.updateType, setting.inputID.GetInputID(schematic));
                }
                else
                {
                    // The Blocking flag is computed on each start from executionType, as in the
                    // outer Start.
                    tmpInstance.PlaySchematic(schematic, starter, machineObject, startingObject, MachineExecutionType.Blocking == setting.executionType, setting.updateType, setting.inputID.GetInputID(schematic));
                }
            }
        }
    }
}
