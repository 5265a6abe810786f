/*
 * Stops, or with 'pause' toggles pause on, the AudioSource of each selected game object in list
 * order, through a Runtime created for each execution. Runtime.Continue handles one object, then
 * moves to the next one, either at once or after timeBetween via schematic.StartContinue. With
 * waitBetween off, Execute finishes the node immediately; with it on, the Runtime finishes it
 * after the last object. Only the AudioSource found by GetComponent on the object itself is
 * affected.
 */
using System.Collections.Generic;

using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Stop sound node
    /// </summary>
    [EditorHelp("Stop Sound", "Stops a sound.")]
    [NodeInfo("Audio/Audio")]
    public class StopSoundNode : BaseSchematicNode
    {
        #region Variables

        // The object settings
        [EditorTitleLabel("Stop On")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Evaluated once per execution in the Runtime constructor; values of 0 or below handle all
        /// objects in one pass.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between playing a sound on two objects.\nOnly used if greater than 0 and more than one object will play a sound.")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

        /// <summary>
        /// Decides whether Execute or the Runtime calls NodeFinished; exactly one of them does.
        /// </summary>
        [EditorHelp("Wait Between", "Wait for all objects to start playing before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;

        // Settings
        [EditorHelp("Pause", "The audio clip is paused/unpaused and not stopped.\nIf the clip currently is playing, it will be paused - if it isn't playing, it will be played.")]
        [EditorSeparator]
        public bool pause = false;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StopSoundNode" />.
        /// </summary>
        public StopSoundNode()
        { }

        #endregion


        #region Public Methods

        /// <summary>
        /// Executes the node.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // The list returned here is later handed to the pool, either below or by the Runtime.
            List<GameObject> list = usedObject.GetObjects(schematic);
            // An empty list skips the Runtime, so Continue never indexes an empty list.
            if (list.Count > 0)
            {
                // The first object is handled immediately; the rest may be spread over time.
                new Runtime(this, schematic, list).Continue();
                // With waitBetween off, the node finishes now while the Runtime continues on its
                // own.
                if (waitBetween == false)
                    schematic.NodeFinished(next);
            }
            else
            {
                // The empty list is returned to the pool here because no Runtime takes it over.
                Maki.Pooling.GameObjectLists.Add(list);

                schematic.NodeFinished(next);
            }
        }

        /// <summary>
        /// Gets custom node details.
        /// </summary>
        public override string GetNodeDetails()
        {
            // e.g. "<objects>: Pause" or "<objects>: Stop".
            return usedObject.ToString() + ": " + (pause == true ? "Pause" : "Stop");
        }

        /// <summary>
        /// Gets the editor color.
        /// </summary>
        public override Color EditorColor
        {
            // Uses the shared animation node colour.
            get { return Maki.EditorSettings.animationNodeColor; }
        }

        #endregion


        #region Public Runtime Node

        /// <summary>
        /// Runtime node
        /// </summary>
        public class Runtime : SchematicRuntimeNode<StopSoundNode>
        {
            #region Variables

            // Access
            private List<GameObject> list;

            // Values
            private int index = 0;

            // Settings
            private float timeBetween = 0.0f;

            #endregion


            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Runtime" />.
            /// </summary>
            public Runtime(StopSoundNode settings, Schematic schematic, List<GameObject> list)
                : base (settings, schematic)
            {
                // Takes over the list; Continue pools it after the last object.
                this.list = list;

                // Get settings
                timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            #endregion


            #region Inherited Public Methods

            /// <summary>
            /// Continues the node.
            /// </summary>
            public override void Continue()
            {
                // Null entries are skipped but still advance the index.
                if (list[index] != null)
                {
                    // Only the first AudioSource on the object itself is used; children and
                    // parents are not searched.
                    var audioSource = list[index].GetComponent<AudioSource>();
                    // Objects without an AudioSource are skipped silently.
                    if (audioSource != null)
                    {
                        // With pause set, the node toggles playback instead of stopping it.
                        if (settings.pause == true)
                        {
                            // A playing source is paused; a source that is not playing is started
                            // with Play, so the same node also resumes.
                            if (audioSource.isPlaying == true)
                                audioSource.Pause();
                            else
                                audioSource.Play();
                        }
                        else
                            audioSource.Stop();
                    }
                }

                // The index advances whether or not a source was found.
                index++;
                // For example, with 3 objects and timeBetween 0.5, the objects are handled at 0,
                // 0.5 and 1 s.
                if (index < list.Count)
                {
                    // A positive timeBetween schedules the next Continue through the schematic;
                    // otherwise Continue recurses immediately.
                    if (timeBetween > 0.0f)
                        schematic.StartContinue(timeBetween, this);
                    else
                        Continue();
                }
                else
                {
                    // The list goes back to the pool after the last object and is cleared so the
                    // Runtime keeps no reference to it.
                    Maki.Pooling.GameObjectLists.Add(list);
                    list = null;

                    // Finishes the node only when Execute did not already do so.
                    if (settings.waitBetween == true)
                        schematic.NodeFinished(settings.next);
                }
            }

            #endregion
        }

        #endregion
    }
}
