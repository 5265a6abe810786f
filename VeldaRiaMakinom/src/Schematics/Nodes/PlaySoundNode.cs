/*
 * Plays a clip on each selected game object in list order, through a Runtime object created for
 * each execution. Runtime.Continue handles one object, then moves to the next one, either at once
 * or after timeBetween via schematic.StartContinue. The clip comes from a fixed selection, or,
 * with useSoundType, from the first ISoundAssignment component on the object that returns one.
 * With waitBetween off, Execute finishes the node immediately and the Runtime keeps playing on its
 * own. With it on, the Runtime finishes the node after the last object, optionally waiting for the
 * longest clip length it recorded.
 */
using System.Collections.Generic;

using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Play sound node
    /// </summary>
    [EditorHelp("Play Sound", "Plays a sound.\nIf no AudioSource component is added to the game object, a new one will be added automatically.")]
    [NodeInfo("Audio/Audio")]
    public class PlaySoundNode : BaseSchematicNode
    {
        #region Variables

        // The object settings
        [EditorHelp("Sound Type", "Select the sound type that will be played.")]
        [EditorCondition("useSoundType", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSelection<SoundTypeAsset> soundType;

        /// <summary>
        /// Every execution resolves a fresh list, and that list's ownership passes to the Runtime.
        /// </summary>
        [EditorTitleLabel("Play On")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Evaluated once per execution in the Runtime constructor; values of 0 or below play on
        /// all objects in one pass.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between playing a sound on two objects.\nOnly used if greater than 0 and more than one object will play a sound.")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

        /// <summary>
        /// Decides whether Execute or the Runtime calls NodeFinished; exactly one of them does.
        /// </summary>
        [EditorHelp("Wait Between", "Wait for all objects to start playing before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;

        /// <summary>
        /// Switches the clip source from the fixed audioClip to the objects' sound assignment
        /// components.
        /// </summary>
        [EditorHelp("Use Sound Type", "The assigned audio clip of a selected sound type will be used.\nIf the object doesn't have a 'Sound Assignment' component, no audio clip will be played and the next node will be executed immediately.")]
        [EditorSeparator]
        [EditorTitleLabel("Audio Settings")]
        public bool useSoundType = false;

        /// <summary>
        /// Used only when useSoundType is off; it is evaluated again for each object.
        /// </summary>
        [EditorHelp("Audio Clip", "Select the audio clip that will be played.")]
        [EditorCondition("useSoundType", false)]
        [EditorEndCondition]
        public SchematicAudioClipSelection audioClip = new SchematicAudioClipSelection();

        /// <summary>
        /// Only honoured when waitBetween is on, because only then does the Runtime finish the
        /// node.
        /// </summary>
        [EditorHelp("Wait", "Wait until the audio clip has finished before the next node is executed.")]
        [EditorCondition("waitBetween", true)]
        [EditorEndCondition]
        public bool wait = false;

        // Settings
        [EditorSeparator]
        public PlaySchematicAudioSettings audio = new PlaySchematicAudioSettings();

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaySoundNode" />.
        /// </summary>
        public PlaySoundNode()
        { }

        #endregion


        #region Inherited Public Methods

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
                // Continue handles the first object right away; more objects may follow later
                // through StartContinue.
                new Runtime(this, schematic, list).Continue();
                // With waitBetween off, the node finishes now and the Runtime runs on unattached.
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
            // Shows an empty clip part when useSoundType is on but no sound type is set.
            return usedObject.ToString() + ": " + (useSoundType == true ? (soundType != null ? soundType.ToString() : "") : audioClip.ToString()) + (wait == true ? " (wait)" : "");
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
        public class Runtime : SchematicRuntimeNode<PlaySoundNode>
        {
            #region Variables

            // Access
            private List<GameObject> list;

            // Values
            private int index = 0;
            /// <summary>
            /// Holds the longest clip length seen so far, e.g. lengths 2, 5 and 3 give 5.
            /// </summary>
            private float time = 0.0f;

            // Settings
            private float timeBetween = 0.0f;

            #endregion


            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Runtime" />.
            /// </summary>
            public Runtime(PlaySoundNode settings, Schematic schematic, List<GameObject> list)
                : base (settings, schematic)
            {
                // Takes over the list; Continue pools it once the last object is done.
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
                    // Stays null when no clip can be found, so playback is skipped for this
                    // object.
                    AudioClip clip = null;
                    // Chooses between a per-object sound assignment and the shared clip selection.
                    if (settings.useSoundType == true)
                    {
                        // Converts the selection to its asset; without an asset no component is
                        // asked.
                        SoundTypeAsset asset = (AssetSource<SoundTypeAsset>)settings.soundType;
                        if (asset != null)
                        {
                            // Every ISoundAssignment component on the object is checked in order.
                            var sound = list[index].GetComponents<VeldaRia.Makinom.Components.ISoundAssignment>();
                            if (sound != null)
                            {
                                for (int i = 0; i < sound.Length; i++)
                                {
                                    // The first component that returns a clip wins; the rest are
                                    // not asked.
                                    clip = sound[i].GetClip(asset);
                                    if (clip != null)
                                        break;
                                }
                            }
                        }
                    }
                    else
                        clip = settings.audioClip.GetAudioClip(schematic);

                    // Objects that yield no clip add nothing to the wait time.
                    if (clip != null)
                    {
                        // PlayAudio returns the length used for waiting; only a larger value
                        // replaces time.
                        float length = settings.audio.PlayAudio(list[index], clip, schematic);
                        if (length > time)
                            time = length;
                    }
                }

                // The index advances whether or not this object played anything.
                index++;
                if (index < list.Count)
                {
                    // A positive timeBetween schedules the next Continue through the schematic;
                    // otherwise Continue recurses at once for the next object.
                    if (timeBetween > 0.0f)
                        schematic.StartContinue(timeBetween, this);
                    else
                        Continue();
                }
                else
                {
                    // The list goes back to the pool after the last object and is cleared so the
                    // Runtime holds no reference to it.
                    Maki.Pooling.GameObjectLists.Add(list);
                    list = null;

                    // With waitBetween off, Execute has already finished the node, so nothing more
                    // happens here.
                    if (settings.waitBetween == true)
                    {
                        // The wait starts after the last object, e.g. three objects 1 s apart with
                        // 2 s clips reach the next node about 4 s after the first started.
                        if (settings.wait == true && time > 0.0f)
                            schematic.StartTime(time, settings.next);
                        else
                            schematic.NodeFinished(settings.next);
                    }
                }
            }

            #endregion
        }

        #endregion
    }
}
