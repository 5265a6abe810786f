/*
 * Applies one ChangeAudioSettings block to the audio sources selected by origin. For a music
 * channel these are its four sources, for a sound channel its single source, and for game objects
 * the AudioSource components found through scope. The settings act on the sources themselves, so
 * they carry over to clips played on them later. Execute never waits; it calls NodeFinished(next)
 * at the end of every branch. The game object list is fetched and pooled only in the GameObject
 * branch.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Change settings of an audio source node
    /// </summary>
    [EditorHelp("Audio Source Settings", "Changes the settings of a music channel's, sound channel's or game object's audio source component.")]
    [NodeInfo("Audio/Audio")]
    public class AudioSourceSettingsNode : BaseSchematicNode
    {
        #region Variables

        // Audio source settings
        [EditorHelp("Audio Source Origin", "Select which audio source will be changed:\n- Music Channel: A music channel.\n- Sound Channel: A sound channel.\n- Game Object: A game object's audio source.")]
        public AudioSourceOrigin origin = AudioSourceOrigin.MusicChannel;

        /// <summary>
        /// The editor limit keeps the value at 0 or above, and the field is only read when origin
        /// is MusicChannel.
        /// </summary>
        [EditorHelp("Music Channel", "Define the music channel that will be used.\nThe default channel is 0.")]
        [EditorLimit(0.0f, false)]
        [EditorCondition("origin", AudioSourceOrigin.MusicChannel)]
        [EditorEndCondition]
        [EditorLabel("Changing settings of a channel's audio source will affect any music clips that'll be played on it in the future.")]
        public int musicChannel = 0;

        /// <summary>
        /// The editor limit keeps the value at 0 or above, and the field is only read when origin
        /// is SoundChannel.
        /// </summary>
        [EditorHelp("Sound Channel", "Define the sound channel that will be used.\nThe default channel is 0.")]
        [EditorLimit(0.0f, false)]
        [EditorCondition("origin", AudioSourceOrigin.SoundChannel)]
        [EditorEndCondition]
        [EditorLabel("Changing settings of a channel's audio source will affect any audio clips that'll be played on it in the future.")]
        public int soundChannel = 0;

        /// <summary>
        /// Read only for the GameObject origin; every object it resolves is searched for audio
        /// sources.
        /// </summary>
        [EditorHelp("Audio Object", "Select the game object that will be used.")]
        [EditorCondition("origin", AudioSourceOrigin.GameObject)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Single-type scopes yield at most one source per object, the All-type scopes yield an
        /// array; Execute picks its loop from this.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of audio sources that will be used:\n- Single: A single audio source attached to the game object.\n- In Children: A single audio source attached to the game object or any child object.\n- In Parent: A single audio source attached to the game object or any parent object.\n- From Root: A single audio source attached to the game object's root or any child object (from the root).\n- All: All audio sources attached to the game object.\n- All In Children: All audio sources attached to the game object and child objects.\n- All In Parent: All audio sources attached to the game object and parent objects.\n- All From Root: All audio sources attached to the game object's root and child objects (from the root).")]
        [EditorEndCondition]
        public ComponentScope scope = ComponentScope.Single;

        // Values
        [EditorSeparator]
        public ChangeAudioSettings settings = new ChangeAudioSettings();

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioSourceSettingsNode" />.
        /// </summary>
        public AudioSourceSettingsNode()
        { }

        #endregion


        #region Inherited Public Methods

        /// <summary>
        /// Executes the node.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // Each origin value handles exactly one branch; any other value changes nothing but
            // still continues to the next node.
            if (origin == AudioSourceOrigin.MusicChannel)
            {
                // A music channel holds two source pairs, and all four are changed so every one of
                // them carries the same settings.
                var channel = Maki.Audio.GetMusicChannel(musicChannel);
                settings.Change(channel.SourceA.Source1, schematic);
                settings.Change(channel.SourceA.Source2, schematic);
                settings.Change(channel.SourceB.Source1, schematic);
                settings.Change(channel.SourceB.Source2, schematic);
            }
            else if (AudioSourceOrigin.SoundChannel == origin)
                settings.Change(Maki.Audio.GetSoundChannel(soundChannel).Source, schematic);
            else if (AudioSourceOrigin.GameObject == origin)
            {
                var list = usedObject.GetObjects(schematic);
                // IsSingleScope chooses between GetSingle, one source per object, and GetAll, an
                // array per object.
                if (ComponentHelper.IsSingleScope(scope) == true)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        AudioSource source = ComponentHelper.GetSingle<AudioSource>(list[i], scope);
                        // Objects without a matching AudioSource are skipped silently rather than
                        // failing the node.
                        if (source != null)
                            settings.Change(source, schematic);
                    }
                }
                else
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        // For example, AllInChildren on an object with three child sources returns
                        // all three, and each is changed.
                        AudioSource[] sources = ComponentHelper.GetAll<AudioSource>(list[i], scope);
                        // A null array means no sources for this object; it is skipped, not
                        // treated as an error.
                        if (sources != null)
                        {
                            for (int j = 0; j < sources.Length; j++)
                                settings.Change(sources[j], schematic);
                        }
                    }
                }

                // The list is handed back to the pool after both loops finish and must not be used
                // afterwards.
                Maki.Pooling.GameObjectLists.Add(list);
            }

            // Reached for every origin, so this node always continues immediately.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets custom node details.
        /// </summary>
        public override string GetNodeDetails()
        {
            // Produces text such as "Music Channel 2" or the object selection's own text.
            if (origin == AudioSourceOrigin.MusicChannel)
                return "Music Channel " + musicChannel;
            else if (AudioSourceOrigin.SoundChannel == origin)
                return "Sound Channel " + soundChannel;
            else if (AudioSourceOrigin.GameObject == origin)
                return usedObject.ToString();

            // Any origin outside the three handled values shows no details.
            return "";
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
