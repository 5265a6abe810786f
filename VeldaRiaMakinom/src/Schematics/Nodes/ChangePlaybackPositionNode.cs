/*
 * Moves the playback position of a music channel, a sound channel, or the AudioSource components
 * found on selected game objects. The position is given either in seconds or, with usePCM, in
 * samples. Channels are changed through their own SetTime and SetPCM methods. Game object sources
 * are changed by writing AudioSource.time or AudioSource.timeSamples directly. Execute never
 * waits; it always calls NodeFinished(next). The object list is pooled only in the GameObject
 * branch.
 */
using System.Collections.Generic;

using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Change playback position node
    /// </summary>
    [EditorHelp("Change Playback Position", "Changes the playback position of the currently playing music clip or an audio clip on a sound channel or game object's audio source.")]
    [NodeInfo("Audio/Audio", "Audio/Music")]
    public class ChangePlaybackPositionNode : BaseSchematicNode
    {
        #region Variables

        // Play on object
        [EditorHelp("Audio Object", "Select the game object that will be used.")]
        [EditorCondition("origin", AudioSourceOrigin.GameObject)]
        [EditorEndCondition]
        [EditorAutoInit]
        public SchematicObjectSelection usedObject;

        // Change settings
        [EditorHelp("Use PCM", "Use PCM instead of time to set the playback position.")]
        public bool usePCM = false;

        /// <summary>
        /// Interpreted as seconds, or as a sample count when usePCM is set; in PCM mode it is
        /// truncated to an int.
        /// </summary>
        [EditorHelp("Time/PCM Position", "The time/PCM the music clip will be set to.\nValues below 0 will reset the position to 0.")]
        public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

        // Audio source settings
        [EditorHelp("Audio Source Origin", "Select which audio source's playback position will be changed:\n- Music Channel: A music channel.\n- Sound Channel: A sound channel.\n- Game Object: A game object's audio source.")]
        [EditorSeparator]
        public AudioSourceOrigin origin = AudioSourceOrigin.MusicChannel;

        /// <summary>
        /// Used only with the MusicChannel origin; the editor limit keeps it at 0 or above.
        /// </summary>
        [EditorHelp("Music Channel", "Define the music channel that will be used.\nThe default channel is 0.")]
        [EditorLimit(0.0f, false)]
        [EditorCondition("origin", AudioSourceOrigin.MusicChannel)]
        [EditorEndCondition]
        public int musicChannel = 0;

        /// <summary>
        /// Used only with the SoundChannel origin; the editor limit keeps it at 0 or above.
        /// </summary>
        [EditorHelp("Sound Channel", "Define the sound channel that will be used.\nThe default channel is 0.")]
        [EditorLimit(0.0f, false)]
        [EditorCondition("origin", AudioSourceOrigin.SoundChannel)]
        [EditorEndCondition]
        public int soundChannel = 0;

        /// <summary>
        /// Single-type scopes give at most one source per object; the All-type scopes give every
        /// matching source.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of audio sources that will be used:\n- Single: A single audio source attached to the game object.\n- In Children: A single audio source attached to the game object or any child object.\n- In Parent: A single audio source attached to the game object or any parent object.\n- From Root: A single audio source attached to the game object's root or any child object (from the root).\n- All: All audio sources attached to the game object.\n- All In Children: All audio sources attached to the game object and child objects.\n- All In Parent: All audio sources attached to the game object and parent objects.\n- All From Root: All audio sources attached to the game object's root and child objects (from the root).")]
        [EditorCondition("origin", AudioSourceOrigin.GameObject)]
        [EditorEndCondition]
        public ComponentScope scope = ComponentScope.Single;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePlaybackPositionNode" />.
        /// </summary>
        public ChangePlaybackPositionNode()
        { }

        #endregion


        #region Inherited Public Methods

        /// <summary>
        /// Executes the node.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // Exactly one origin branch runs; an unmatched origin changes nothing and still
            // finishes.
            if (origin == AudioSourceOrigin.MusicChannel)
            {
                // The PCM value is cast to int, which truncates toward zero, e.g. 44100.9 becomes
                // 44100 samples.
                if (usePCM == true)
                    Maki.Audio.GetMusicChannel(musicChannel).SetPCM((int)value.GetValue(schematic));
                else
                    Maki.Audio.GetMusicChannel(musicChannel).SetTime(value.GetValue(schematic));
            }
            else if (AudioSourceOrigin.SoundChannel == origin)
            {
                // Same choice for a sound channel, again with the int cast for PCM.
                if (usePCM == true)
                    Maki.Audio.GetSoundChannel(soundChannel).SetPCM((int)value.GetValue(schematic));
                else
                    Maki.Audio.GetSoundChannel(soundChannel).SetTime(value.GetValue(schematic));
            }
            else if (AudioSourceOrigin.GameObject == origin)
            {
                // The list is resolved only for the GameObject origin and is pooled at the end of
                // this branch.
                List<GameObject> list = usedObject.GetObjects(schematic);
                // Decides between one source per object (GetSingle) and all matching sources
                // (GetAll).
                if (ComponentHelper.IsSingleScope(scope) == true)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Returns null when the object has no matching source; such objects are
                        // skipped.
                        var source = ComponentHelper.GetSingle<AudioSource>(list[i], scope);
                        if (source != null)
                        {
                            // value is evaluated again for each source rather than once for the
                            // node.
                            if (usePCM == true)
                                source.timeSamples = (int)value.GetValue(schematic);
                            else
                                source.time = value.GetValue(schematic);
                        }
                    }
                }
                else
                {
                    // Iterates the objects and changes every source in each returned array.
                    for (int i = 0; i < list.Count; i++)
                    {
                        var sources = ComponentHelper.GetAll<AudioSource>(list[i], scope);
                        // A null array means nothing was found on this object.
                        if (sources != null)
                        {
                            // The mode is checked once per object, then one loop writes the same
                            // kind of position to all its sources.
                            if (usePCM == true)
                            {
                                // timeSamples is the position in samples, so the float is cast to
                                // int here as well.
                                for (int j = 0; j < sources.Length; j++)
                                    sources[j].timeSamples = (int)value.GetValue(schematic);
                            }
                            else
                            {
                                // time is the position in seconds and takes the float unchanged.
                                for (int j = 0; j < sources.Length; j++)
                                    sources[j].time = value.GetValue(schematic);
                            }
                        }
                    }
                }

                // The list is handed back to the pool after all objects are handled.
                Maki.Pooling.GameObjectLists.Add(list);
            }

            // Reached for every origin, so the node never waits.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets custom node details.
        /// </summary>
        public override string GetNodeDetails()
        {
            // The local variable hides the field, so the field is read as this.origin below.
            string origin = "";

            // Produces the source part, e.g. "Music Channel 1"; an unmatched origin leaves it
            // empty.
            if (this.origin == AudioSourceOrigin.MusicChannel)
                origin = "Music Channel " + musicChannel;
            else if (AudioSourceOrigin.SoundChannel == this.origin)
                origin = "Sound Channel " + soundChannel;
            else if (AudioSourceOrigin.GameObject == this.origin)
                origin = usedObject.ToString();

            // e.g. "Sound Channel 0 PCM: <value>" or "<object> Time: <value>".
            return origin + (usePCM == true ? " PCM: " : " Time: ") + value.ToString();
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
    }
}
