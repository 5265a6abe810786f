/*
 * Schematic nodes that control Unity 'Playable Director' components, plus one node that tunes an
 * audio chorus filter. Most director nodes share one pattern. Execute collects directors from the
 * selected object in the chosen scope and hands the list to a nested Runtime. Runtime.Continue
 * then changes one director per call, and either calls itself at once or asks the schematic to
 * continue it after the 'Time Between' delay. 'Wait Between' decides whether Execute or the
 * Runtime reports completion, and the check, store and audio nodes finish synchronously inside
 * Execute.
 */
using VeldaRia.Makinom.Components;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Editor node that plays, pauses, resumes or stops each director found. The actual calls
    /// happen in the nested Runtime, one director per Continue step.
    /// </summary>
    [NodeInfo("Animation/Playable")]
    [EditorHelp("Change Director State", "Changes the state of 'Playable Director' components." +
    "\nPlays, pauses, resumes or stops playback of a director.", "")]
    public class ChangePlayableDirectorStateNode : BaseSchematicNode
    {
        /// <summary>
        /// Used only when the state is Play and setPlayableAsset is on. It has no initializer here,
        /// so GetNodeDetails checks it for null before printing it.
        /// </summary>
        [EditorHelp("Playable Asset", "Select the playable asset that will be played.", "")]
        [EditorCondition("setPlayableAsset", true)]
        [EditorEndCondition(2)]
        [EditorAutoInit]
        public AssetSource<PlayableAsset> playableAsset;

        /// <summary>
        /// Runtime.Continue matches this against an if/else chain. A value that matches none of the
        /// four branches leaves the director untouched, but the walk through the list still
        /// advances.
        /// </summary>
        [EditorHelp("State", "Select the state that will be used:" +
    "\n- Play: Instantiates a playable and starts playback.\n- Pause: Pauses playback.\n- Resume: Resumes playing a paused playable." +
    "\n- Stop: Stops playback and destroys the corresponding graph.", "")]
        public PlayableDirectorStateType type = PlayableDirectorStateType.Play;
        /// <summary>
        /// When off, Play is called without an asset, so the director plays the asset it already
        /// holds.
        /// </summary>
        [EditorHelp("Set Playable Asset", "Set the playable asset that should be played.", "")]
        [EditorCondition("type", PlayableDirectorStateType.Play)]
        public bool setPlayableAsset = false;

        [EditorSeparator]
        [EditorTitleLabel("Object Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// Passed to GetAllComponents together with usedObject. It decides how many directors the
        /// runtime steps through, and so whether Time Between has any effect.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of 'Playable Director' components that will be used:\n- Single: A single director attached to the game object.\n- In Children: A single director attached to the game object or any child object.\n- In Parent: A single director attached to the game object or any parent object.\n- From Root: A single director attached to the game object's root or any child object (from the root).\n- All: All directors attached to the game object.\n- All In Children: All directors attached to the game object and child objects.\n- All In Parent: All directors attached to the game object and parent objects.\n- All From Root: All directors attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;
        /// <summary>
        /// Read once, when the Runtime is created. A value that changes while the node is still
        /// stepping through directors does not alter the remaining delays. A value of 0 or below
        /// handles every director inside the same call.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\nOnly used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        /// <summary>
        /// Decides which side calls NodeFinished. When true, the Runtime calls it after the last
        /// director; when false, Execute calls it right after the first Continue returns. Only one
        /// of the two ever fires, so the next node is started once.
        /// </summary>
        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node." +
            "\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        /// <summary>
        /// With no directors found, the node finishes at once. Otherwise the first director is
        /// handled synchronously inside Continue. With no delay, every director is handled before
        /// Continue returns, so even with Wait Between off the next node starts only after all
        /// changes are made.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            List<PlayableDirector> list = usedObject.GetAllComponents<PlayableDirector>(schematic, scope);
            if(list.Count > 0)
            {
                // The Runtime is not stored here; it is referenced again only through the
                // StartContinue call that schedules its next step.
                new Runtime(this, schematic, list).Continue();
                // Runs after the first Continue has returned. With a positive delay, the remaining
                // directors are still pending while the next node starts.
                if(!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                // An empty result is not an error; the node simply moves on to the next node.
                schematic.NodeFinished(next);
            }
        }

        /// <summary>
        /// Example: with Play and setPlayableAsset on, the text is the selection, ': Play ' and the
        /// asset's text. With Pause it is only the selection and ': Pause'. A missing asset source
        /// prints 'null'.
        /// </summary>
        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + type.ToString() + (type == PlayableDirectorStateType.Play && setPlayableAsset ? " " + (playableAsset != null ? playableAsset.ToString() : "null") : "");
        }

        public override Color EditorColor { get => Maki.EditorSettings.animationNodeColor; }

        /// <summary>
        /// Holds one execution's progress through the director list. Each Execute creates a new
        /// instance, so overlapping executions keep separate positions.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<ChangePlayableDirectorStateNode>
        {
            /// <summary>
            /// Directors in the order GetAllComponents returned them. Entries may be null.
            /// </summary>
            List<PlayableDirector> list;
            /// <summary>
            /// Index of the director the next Continue call handles. It only increases and is
            /// compared with list.Count to detect the end.
            /// </summary>
            int index = 0;
            /// <summary>
            /// Delay in seconds between two directors, fixed for the lifetime of this runtime.
            /// </summary>
            float timeBetween = 0f;

            public Runtime(ChangePlayableDirectorStateNode settings, Schematic schematic, List<PlayableDirector> list)
                : base(settings, schematic)
            {
                this.list = list;
                // Evaluated against the schematic once here, not on every step.
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            /// <summary>
            /// Handles list[index], then advances. Trace with three directors and a delay of 0.5:
            /// the call from Execute handles director 0 and schedules itself. After 0.5 s director
            /// 1 is handled, and after another 0.5 s director 2. Only then, with Wait Between on,
            /// does the next node run. With a delay of 0, the same three steps run as nested calls
            /// inside Execute.
            /// </summary>
            public override void Continue()
            {
                // Null entries, including directors destroyed while waiting for a delay, are
                // skipped but still counted.
                if (list[index] != null)
                {
                    if (settings.type == PlayableDirectorStateType.Play)
                    {
                        if (settings.setPlayableAsset)
                        {
                            // Plays with the configured asset instead of the one already assigned
                            // to the director.
                            list[index].Play(settings.playableAsset);
                        }
                        else
                        {
                            list[index].Play();
                        }
                    }
                    else if(PlayableDirectorStateType.Pause == settings.type)
                    {
                        list[index].Pause();
                    }
                    else if(PlayableDirectorStateType.Resume == settings.type)
                    {
                        list[index].Resume();
                    }
                    else if(PlayableDirectorStateType.Stop == settings.type)
                    {
                        list[index].Stop();
                    }
                }

                // The index advances even when the entry was null or no branch matched, so the
                // walk always moves toward the end of the list.
                index++;
                if (index < list.Count)
                {
                    // A delay of 0 or below falls through to a direct recursive call, so the call
                    // depth grows with the number of directors.
                    if (timeBetween > 0f)
                    {
                        // Hands this runtime to the schematic to be continued after the delay.
                        // Continue then resumes with the index already advanced.
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else
                {
                    // The last director is done. Completion is reported here only when Execute did
                    // not already report it.
                    if (settings.waitBetween)
                    {
                        schematic.NodeFinished(settings.next);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Assigns one playable asset to each director found. It steps through them like the state node
    /// but does not start playback itself.
    /// </summary>
    [NodeInfo("Animation/Playable")]
    [EditorHelp("Change Director Asset", "Changes the playable asset of 'Playable Director' components.", "")]
    public class ChangePlayableDirectorAssetNode : BaseSchematicNode
    {
        /// <summary>
        /// Assigned to each director's playableAsset property in Runtime.Continue.
        /// </summary>
        [EditorHelp("Playable Asset", "Select the playable asset that will be used.", "")]
        public AssetSource<PlayableAsset> playableAsset = new AssetSource<PlayableAsset>();

        [EditorSeparator]
        [EditorTitleLabel("Object Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of 'Playable Director' components that will be used:\n- Single: A single director attached to the game object.\n- In Children: A single director attached to the game object or any child object.\n- In Parent: A single director attached to the game object or any parent object.\n- From Root: A single director attached to the game object's root or any child object (from the root).\n- All: All directors attached to the game object.\n- All In Children: All directors attached to the game object and child objects.\n- All In Parent: All directors attached to the game object and parent objects.\n- All From Root: All directors attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;
        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\nOnly used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node." +
            "\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        /// <summary>
        /// Same completion rules as the state node. An empty result finishes immediately, and Wait
        /// Between decides whether Execute or the Runtime reports completion.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            List<PlayableDirector> list = usedObject.GetAllComponents<PlayableDirector>(schematic, scope);
            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            // Shows the selection and the asset, or 'null' when the asset source field is null.
            return usedObject.ToString() + ": " + (playableAsset != null ? playableAsset.ToString() : "null");
        }

        public override Color EditorColor { get => Maki.EditorSettings.animationNodeColor; }

        /// <summary>
        /// Cursor over the directors for one execution of the asset node.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<ChangePlayableDirectorAssetNode>
        {
            List<PlayableDirector> list;
            int index = 0;
            float timeBetween = 0f;

            public Runtime(ChangePlayableDirectorAssetNode settings, Schematic schematic, List<PlayableDirector> list)
                : base(settings, schematic)
            {
                this.list = list;
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            /// <summary>
            /// Assigns the asset to the current director, then advances. It either schedules the
            /// next step or recurses, in the same way as the state node's runtime.
            /// </summary>
            public override void Continue()
            {
                if (list[index] != null)
                {
                    // A null entry skips this assignment but still uses up a step and its delay.
                    list[index].playableAsset = settings.playableAsset;
                }

                index++;
                if (index < list.Count)
                {
                    if (timeBetween > 0f)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else
                {
                    // Reports completion only when Execute left that to the runtime.
                    if (settings.waitBetween)
                    {
                        schematic.NodeFinished(settings.next);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Branching check node listed under two menu paths. It routes to next when the directors' play
    /// state satisfies 'Needed', and to nextFail otherwise, all within Execute.
    /// </summary>
    [NodeInfo(new string[] { "Animation/Playable", "Check/Animation" })]
    [EditorHelp("Is Director Playing", "Checks if 'Playable Director' components are playing." +
        "\nIf a director is playing, 'Is Playing' will be executed, otherwise 'Not Playing'.", "")]
    public class IsPlayableDirectorPlayingNode : BaseSchematicCheckNode
    {
        // Object whose directors are examined, combined with scope.
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Scope", "Select the scope of 'Playable Director' components that will be used:\n- Single: A single director attached to the game object.\n- In Children: A single director attached to the game object or any child object.\n- In Parent: A single director attached to the game object or any parent object.\n- From Root: A single director attached to the game object's root or any child object (from the root).\n- All: All directors attached to the game object.\n- All In Children: All directors attached to the game object and child objects.\n- All In Parent: All directors attached to the game object and parent objects.\n- All From Root: All directors attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;
        // With One, the check succeeds as soon as one director plays. With All, it fails as soon
        // as one non-null director is not playing.
        [EditorHelp("Needed", "Either all or only one of the 'Playable Director' components must be playing.", "")]
        public Needed needed = Needed.One;

        // Finishes synchronously on one of the two outputs. There is no runtime object and no
        // delay here.
        public override void Execute(Schematic schematic)
        {
            if (Check(usedObject.GetAllComponents<PlayableDirector>(schematic, scope)))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        // Null entries are ignored in both modes. Examples: [playing, paused] gives true for One
        // and false for All, and [paused, paused] gives false for One. An empty list gives false
        // for both. A list holding only nulls gives false for One but true for All, because the
        // loop never fails and the All test after it succeeds.
        bool Check(List<PlayableDirector> list)
        {
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        // Only PlayState.Playing counts, so a paused director is treated as not
                        // playing.
                        if (PlayState.Playing == list[i].state)
                        {
                            if (Needed.One == needed)
                            {
                                return true;
                            }
                        }
                        else if (needed == Needed.All)
                        {
                            // Early exit: one non-playing director is enough to fail All.
                            return false;
                        }
                    }
                }
                // Reached with All only when no non-null director failed, so every director
                // examined was playing.
                if (needed == Needed.All)
                {
                    return true;
                }
            }
            // Reached for an empty list, or for One when no playing director was found.
            return false;
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        // Labels the node's two outputs in the editor. Any other index gets an empty name.
        public override string GetNextName(int index)
        {
            if (index == 0)
            {
                return "Is Playing";
            }
            else if (index == 1)
            {
                return "Not Playing";
            }
            else
                return "";
        }

        public override Color EditorColor { get => Maki.EditorSettings.animationNodeColor; }
    }

    /// <summary>
    /// Sets either the current time or the initial time of each director found. It handles one
    /// director per step, with the same delay handling as the other director nodes.
    /// </summary>
    [NodeInfo("Animation/Playable")]
    [EditorHelp("Change Director Time", "Changes the state of 'Playable Director' components.", "")]
    public class ChangePlayableDirectorTimeNode : BaseSchematicNode
    {
        /// <summary>
        /// Decides in Runtime.Continue whether director.initialTime or director.time is written.
        /// </summary>
        [EditorHelp("Set Initial Time", "Set the initial time of the director, i.e. the time the playable should start at when first playing." +
    "\nIf disabled, the current time of the director is set.", "")]
        public bool setInitialTime = false;
        /// <summary>
        /// Evaluated again for each director inside Continue, unlike timeBetweenValue, which is
        /// read once. A value that changes over time can therefore give each director a different
        /// time.
        /// </summary>
        [EditorHelp("Time (s)", "The time in seconds.", "")]
        public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorTitleLabel("Object Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of 'Playable Director' components that will be used:\n- Single: A single director attached to the game object.\n- In Children: A single director attached to the game object or any child object.\n- In Parent: A single director attached to the game object or any parent object.\n- From Root: A single director attached to the game object's root or any child object (from the root).\n- All: All directors attached to the game object.\n- All In Children: All directors attached to the game object and child objects.\n- All In Parent: All directors attached to the game object and parent objects.\n- All From Root: All directors attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;
        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\nOnly used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node." +
            "\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        /// <summary>
        /// An empty result finishes at once. Otherwise the first director is set synchronously, and
        /// Wait Between decides who reports completion.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            List<PlayableDirector> list = usedObject.GetAllComponents<PlayableDirector>(schematic, scope);
            if(list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();
                if(!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            // Appends ' (initial time)' when the initial time is the target.
            return usedObject.ToString() + ": " + value.ToString() + (setInitialTime ? " (initial time)" : "");
        }

        public override Color EditorColor { get => Maki.EditorSettings.animationNodeColor; }

        public class Runtime : SchematicRuntimeNode<ChangePlayableDirectorTimeNode>
        {
            List<PlayableDirector> list;
            int index = 0;
            float timeBetween = 0f;

            public Runtime(ChangePlayableDirectorTimeNode settings, Schematic schematic, List<PlayableDirector> list)
                : base(settings, schematic)
            {
                this.list = list;
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            /// <summary>
            /// Writes the evaluated time to the current director, then advances and schedules or
            /// recurses like the other runtimes.
            /// </summary>
            public override void Continue()
            {
                if (list[index] != null)
                {
                    if(settings.setInitialTime)
                    {
                        // The float result is widened to the double the director stores.
                        list[index].initialTime = settings.value.GetValue(schematic);
                    }
                    else
                    {
                        list[index].time = settings.value.GetValue(schematic);
                    }
                }

                index++;
                if(index < list.Count)
                {
                    if(timeBetween > 0f)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else
                {
                    // Reports completion only when Execute did not already report it.
                    if(settings.waitBetween)
                    {
                        schematic.NodeFinished(settings.next);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reads one time value from a director and writes it into float variables through the
    /// configured operator, finishing synchronously.
    /// </summary>
    [NodeInfo("Animation/Playable")]
    [EditorHelp("Store Director Time", "Stores a time value of a 'Playable Director' component into a float variable.", "")]
    public class StoreDirectorTimeNode : BaseSchematicNode
    {
        /// <summary>
        /// GetValue maps this to a director property.
        /// </summary>
        [EditorHelp("Time Type", "Select which time value will be stored:\n- Time: The current time.\n- Duration: The duration of the playable.\n- Initial Time: The time the playable should start at when first playing.", "")]
        public PlayableDirectorTimeType timeType = PlayableDirectorTimeType.Time;

        /// <summary>
        /// Holds the variable key and the variable owners. Whether it refers to the same objects as
        /// usedObject decides which of Execute's two paths runs.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        /// <summary>
        /// Defaults to a SetFloatOperator. ChangeFloat applies the director's value to the variable
        /// through this operator.
        /// </summary>
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
        [EditorSeparator]
        [EditorTitleLabel("Object Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// base.SetData runs first; then the operator is given the same data and its
        /// 'floatOperator' key for OldDataUpgrade.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            floatOperator.OldDataUpgrade(data, "floatOperator");
        }

        /// <summary>
        /// The key is evaluated once for all objects. When the variable points to the same objects
        /// as usedObject, each selected object stores its own director's value in its own
        /// variables. Otherwise one object's director is read, and its value is written to every
        /// handler the variable selection yields.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            if (variable.IsSameObject(usedObject))
            {
                List<GameObject> list = usedObject.GetObjects(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        // Variables are looked up on the object or its children, but the director
                        // must sit on the object itself. Objects lacking either are skipped.
                        ObjectVariablesComponent component = list[i].GetComponentInChildren<ObjectVariablesComponent>();
                        if (component != null)
                        {
                            PlayableDirector director = list[i].GetComponent<PlayableDirector>();
                            if (director != null)
                            {
                                variable.ChangeFloat(schematic, component.Handler, key, GetValue(director), floatOperator);
                            }
                        }
                    }
                }
                // Returns the fetched object list to the shared pool; it is not touched after
                // this.
                Maki.Pooling.GameObjectLists.Add(list);
            }
            else
            {
                // Only one object is read here, through GetObject.
                GameObject obj = usedObject.GetObject(schematic);
                if (obj != null)
                {
                    var director = obj.GetComponent<PlayableDirector>();
                    if (director != null)
                    {
                        // Read once and shared, so every handler receives the same value.
                        float value = GetValue(director);
                        List<VariableHandler> list = variable.GetHandlers(schematic);
                        for (int i = 0; i < list.Count; i++)
                        {
                            variable.ChangeFloat(schematic, list[i], key, value, floatOperator);
                        }
                        // The handler list goes back to its pool only in this branch, where it was
                        // fetched.
                        Maki.Pooling.VariableHandlerLists.Add(list);
                    }
                }
            }

            // The node completes in every case, including when no object, director or variable
            // component was found.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Casts the director's double values to float, so very large times lose precision. A time
        /// type that matches no branch yields 0.
        /// </summary>
        float GetValue(PlayableDirector director)
        {
            if(timeType == PlayableDirectorTimeType.Time)
            {
                return (float)director.time;
            }
            else if(PlayableDirectorTimeType.Duration == timeType)
            {
                return (float)director.duration;
            }
            else if(PlayableDirectorTimeType.InitialTime == timeType)
            {
                return (float)director.initialTime;
            }

            return 0f;
        }

        public override string GetNodeDetails()
        {
            // The null-conditional on floatOperator leaves an empty slot in the text when no
            // operator is set.
            return usedObject.ToString() + ": " + variable.ToString() + " " + floatOperator?.ToString() + " " + timeType.ToString();
        }

        public override Color EditorColor { get => Maki.EditorSettings.animationNodeColor; }
    }

    /// <summary>
    /// Sets the time update mode of each director found, one director per step.
    /// </summary>
    [NodeInfo("Animation/Playable")]
    [EditorHelp("Change Director Update Mode", "Changes the time update mode of 'Playable Director' components.", "")]
    public class ChangePlayableDirectorUpdateModeNode : BaseSchematicNode
    {
        /// <summary>
        /// Written to each director's timeUpdateMode in Runtime.Continue.
        /// </summary>
        [EditorHelp("Update Mode", "Select the time update mode that will be used.\nControls how time is incremented when playing back.", "")]
        public DirectorUpdateMode mode = DirectorUpdateMode.GameTime;

        [EditorSeparator]
        [EditorTitleLabel("Object Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of 'Playable Director' components that will be used:\n- Single: A single director attached to the game object.\n- In Children: A single director attached to the game object or any child object.\n- In Parent: A single director attached to the game object or any parent object.\n- From Root: A single director attached to the game object's root or any child object (from the root).\n- All: All directors attached to the game object.\n- All In Children: All directors attached to the game object and child objects.\n- All In Parent: All directors attached to the game object and parent objects.\n- All From Root: All directors attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;
        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\nOnly used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node." +
            "\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        /// <summary>
        /// Same flow as the other director nodes: finish at once when nothing is found, otherwise
        /// start the runtime and let Wait Between decide who reports completion.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            List<PlayableDirector> list = usedObject.GetAllComponents<PlayableDirector>(schematic, scope);
            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + mode.ToString();
        }

        public override Color EditorColor { get => Maki.EditorSettings.animationNodeColor; }

        /// <summary>
        /// Cursor over the directors for one execution of the update mode node.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<ChangePlayableDirectorUpdateModeNode>
        {
            List<PlayableDirector> list;
            int index = 0;
            float timeBetween = 0f;

            public Runtime(ChangePlayableDirectorUpdateModeNode settings, Schematic schematic, List<PlayableDirector> list)
                : base(settings, schematic)
            {
                this.list = list;
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            /// <summary>
            /// Sets the mode on the current director, then advances, scheduling the next step after
            /// the delay or recursing when there is none.
            /// </summary>
            public override void Continue()
            {
                if (list[index] != null)
                {
                    list[index].timeUpdateMode = settings.mode;
                }

                index++;
                if (index < list.Count)
                {
                    if (timeBetween > 0f)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else
                {
                    // Reports completion only when Execute left that to the runtime.
                    if (settings.waitBetween)
                    {
                        schematic.NodeFinished(settings.next);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the wrap mode, which the director stores as extrapolationMode, on each director found.
    /// </summary>
    [NodeInfo("Animation/Playable")]
    [EditorHelp("Change Director Wrap Mode", "Changes the wrap mode of 'Playable Director' components.", "")]
    public class ChangePlayableDirectorWrapModeNode : BaseSchematicNode
    {
        /// <summary>
        /// Written to each director's extrapolationMode in Runtime.Continue.
        /// </summary>
        [EditorHelp("Update Mode", "Select the wrap mode that will be used.\nControls how the time is incremented when it goes beyond the duration of the playable.", "")]
        public DirectorWrapMode mode = DirectorWrapMode.None;

        [EditorSeparator]
        [EditorTitleLabel("Object Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of 'Playable Director' components that will be used:\n- Single: A single director attached to the game object.\n- In Children: A single director attached to the game object or any child object.\n- In Parent: A single director attached to the game object or any parent object.\n- From Root: A single director attached to the game object's root or any child object (from the root).\n- All: All directors attached to the game object.\n- All In Children: All directors attached to the game object and child objects.\n- All In Parent: All directors attached to the game object and parent objects.\n- All From Root: All directors attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;
        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\nOnly used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node." +
            "\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        /// <summary>
        /// An empty result finishes immediately. Otherwise the first director is changed
        /// synchronously, and Wait Between decides who reports completion.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            List<PlayableDirector> list = usedObject.GetAllComponents<PlayableDirector>(schematic, scope);
            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + mode.ToString();
        }

        public override Color EditorColor { get => Maki.EditorSettings.animationNodeColor; }

        /// <summary>
        /// Cursor over the directors for one execution of the wrap mode node.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<ChangePlayableDirectorWrapModeNode>
        {
            List<PlayableDirector> list;
            int index = 0;
            float timeBetween = 0f;

            public Runtime(ChangePlayableDirectorWrapModeNode settings, Schematic schematic, List<PlayableDirector> list)
                : base(settings, schematic)
            {
                this.list = list;
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            /// <summary>
            /// Sets extrapolationMode on the current director, then advances like the other
            /// director runtimes.
            /// </summary>
            public override void Continue()
            {
                if (list[index] != null)
                {
                    list[index].extrapolationMode = settings.mode;
                }

                index++;
                if (index < list.Count)
                {
                    if (timeBetween > 0f)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else
                {
                    // Reports completion only when Execute did not already report it.
                    if (settings.waitBetween)
                    {
                        schematic.NodeFinished(settings.next);
                    }
                }
            }
        }
    }

        /// <summary>
        /// Changes selected settings of an audio chorus filter on each selected object in one
        /// synchronous pass. Only values whose 'Set' flag is on are touched.
        /// </summary>
        [NodeInfo("Audio/Audio Filter")]
        [EditorHelp("Audio Chorus Filter", "Changes settings of an audio chorus filter component on a game object." +
            "\nIf the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).", "")]
        public class AudioChorusFilterNode : BaseSchematicNode
        {
            [EditorTitleLabel("Audio Object")]
            public SchematicObjectSelection usedObject = new SchematicObjectSelection();

            /// <summary>
            /// All the flag-and-value pairs below work alike: the editor shows the value only when
            /// its flag is on, and Execute writes it only then.
            /// </summary>
            [EditorSeparator]
            [EditorHelp("Set Delay", "Change the chorus delay of the audio chorus filter.", "")]
            public bool setDelay = false;
            [EditorHelp("Delay (ms)", "The chorus delay in milliseconds (0.1 to 100)." +
                "\nDefault value: 40.0", "")]
            [EditorCondition("setDelay", true)]
            [EditorEndCondition]
            public FloatValue<SchematicObjectSelection> delay = new FloatValue<SchematicObjectSelection>(40);

            [EditorSeparator]
            [EditorHelp("Set Depth", "Change the chorus modulation depth of the audio chorus filter.", "")]
            public bool setDepth = false;
            [EditorHelp("Depth", "The chorus modulation detph (0 to 1)." +
                "\nDefault value: 0.03", "")]
            [EditorCondition("setDepth", true)]
            [EditorEndCondition]
            public FloatValue<SchematicObjectSelection> depth = new FloatValue<SchematicObjectSelection>(0.03f);

            [EditorSeparator]
            [EditorHelp("Set Dry Mix", "Change the dry mix of the audio chorus filter.", "")]
            public bool setDryMix = false;
            [EditorHelp("Dry Mix", "The volume of original signal to pass to output (0 to 1)." +
                "\nDefault value: 0.5", "")]
            [EditorCondition("setDryMix", true)]
            [EditorEndCondition]
            public FloatValue<SchematicObjectSelection> dryMix = new FloatValue<SchematicObjectSelection>(0.5f);

            [EditorSeparator]
            [EditorHelp("Set Rate", "Change the chorus modulation rate of the audio chorus filter.", "")]
            public bool setRate = false;
            [EditorHelp("Rate (hz)", "The chorus modulation rate in hertz (0 to 20)." +
                "\nDefault value: 0.8", "")]
            [EditorCondition("setRate", true)]
            [EditorEndCondition]
            public FloatValue<SchematicObjectSelection> rate = new FloatValue<SchematicObjectSelection>(0.8f);

            [EditorSeparator]
            [EditorHelp("Set Wet Mix 1", "Change the wet mix 1 of the audio chorus filter.", "")]
            public bool setWetMix1 = false;
            [EditorHelp("Wet Mix 1", "The volume of 1st chorus tap (0 to 1)." +
                "\nDefault value: 0.5", "")]
            [EditorCondition("setWetMix1", true)]
            [EditorEndCondition]
            public FloatValue<SchematicObjectSelection> wetMix1 = new FloatValue<SchematicObjectSelection>(0.5f);

            [EditorSeparator]
            [EditorHelp("Set Wet Mix 2", "Change the wet mix 2 of the audio chorus filter.", "")]
            public bool setWetMix2 = false;
            [EditorHelp("Wet Mix 2", "The volume of 2nd chorus tap (0 to 1).\nThis tap is 90 degrees out of phase of the first tap." +
                "\nDefault value: 0.5", "")]
            [EditorCondition("setWetMix2", true)]
            [EditorEndCondition]
            public FloatValue<SchematicObjectSelection> wetMix2 = new FloatValue<SchematicObjectSelection>(0.5f);

            [EditorSeparator]
            [EditorHelp("Set Wet Mix 3", "Change the wet mix 3 of the audio chorus filter.", "")]
            public bool setWetMix3 = false;
            [EditorHelp("Wet Mix 3", "The volume of 3rd chorus tap (0 to 1).\nThis tap is 90 degrees out of phase of the second tap." +
    "\nDefault value: 0.5", "")]
            [EditorCondition("setWetMix3", true)]
            [EditorEndCondition]
            public FloatValue<SchematicObjectSelection> wetMix3 = new FloatValue<SchematicObjectSelection>(0.5f);

            /// <summary>
            /// Every selected object is visited. Objects with neither an AudioSource nor an
            /// AudioListener are skipped before any filter is fetched.
            /// </summary>
            public override void Execute(Schematic schematic)
            {
                List<GameObject> list = usedObject.GetObjects(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && (list[i].GetComponent<AudioSource>() != null || list[i].GetComponent<AudioListener>() != null))
                    {
                        // Get<AudioChorusFilter> is an extension method on GameObject. A null
                        // result skips the object.
                        AudioChorusFilter filter = list[i].Get<AudioChorusFilter>();
                        if (filter != null)
                        {
                            // Each enabled value is evaluated per object, so values that depend on
                            // the object can differ between objects.
                            if (setDelay)
                            {
                                filter.delay = delay.GetValue(schematic);
                            }
                            if (setDepth)
                            {
                                filter.depth = depth.GetValue(schematic);
                            }
                            if (setDryMix)
                            {
                                filter.dryMix = dryMix.GetValue(schematic);
                            }
                            if (setRate)
                            {
                                filter.rate = rate.GetValue(schematic);
                            }
                            if (setWetMix1)
                            {
                                filter.wetMix1 = wetMix1.GetValue(schematic);
                            }
                            if (setWetMix2)
                            {
                                filter.wetMix2 = wetMix2.GetValue(schematic);
                            }
                            if (setWetMix3)
                            {
                                filter.wetMix3 = wetMix3.GetValue(schematic);
                            }
                        }
                    }
                }
                // The object list goes back to the pool before the node finishes and is not used
                // afterwards.
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(next);
            }

            public override string GetNodeDetails()
            {
                return usedObject.ToString();
            }

            /// <summary>
            /// Uses the animation node color setting, the same one the director nodes use.
            /// </summary>
            public override Color EditorColor { get => Maki.EditorSettings.animationNodeColor; }
        }
    }
