/*
 * Describes editor-chosen lists of audio mixers and of audio mixer groups and returns one entry by
 * index. Each list class owns its array and order setting and, through CreateRuntime, passes
 * itself to a runtime resource wrapper. Each Single class resolves its asset source on first
 * access and caches the result.
 */
using UnityEngine.Audio;

namespace VeldaRia.Makinom.Schematics
{
    public class SchematicAudioMixer : BaseData, ISchematicResource<AudioMixer>
    {
        [EditorHelp("Name", "The name of this audio mixer.\nWill only be displayed in the editor.", "")]
        [EditorWidth(true)]
        public string name = "";

        [EditorHelp("Use Order", "Select the order in which the audio mixers will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects an audio mixer.", "")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;

        /// <summary>
        /// A new instance starts with one entry, so Count begins at 1.
        /// </summary>
        [EditorArray("Add Audio Mixer",
                     "Adds an audio mixer.",
                     "",
                     "Remove",
                     "Removes this audio mixer.",
                     "",
                     noRemoveCount = 1,
                     isCopy = true,
                     isMove = true,
                     enbox = true)]
        public SchematicAudioMixerSingle[] mixer = new SchematicAudioMixerSingle[] { new SchematicAudioMixerSingle() };

        public SchematicRuntimeResource<SchematicAudioMixer, AudioMixer> CreateRuntime()
        {
            return new SchematicRuntimeResource<SchematicAudioMixer, AudioMixer>(this);
        }

        public AudioMixer Get(int index)
        {
            // Negative or too-large indices yield null; with two mixers, Get(2) returns null
            // rather than throwing.
            if (index >= 0 && index < mixer.Length)
            {
                return mixer[index].Mixer;
            }
            return null;
        }

        public ResourceOrderType UseOrder
        {
            get { return useOrder; }
        }

        /// <summary>
        /// Counts array slots, not resolved assets, so Get can still return null for an index below
        /// Count when that slot's source yields no mixer.
        /// </summary>
        public int Count
        {
            get { return mixer.Length; }
        }
    }

    /// <summary>
    /// Same layout as SchematicAudioMixer, but the entries are audio mixer groups, the routing
    /// targets inside a mixer.
    /// </summary>
    public class SchematicAudioMixerGroup : BaseData, ISchematicResource<AudioMixerGroup>
    {
        [EditorHelp("Name", "The name of this audio mixer group.\nWill only be displayed in the editor.", "")]
        [EditorWidth(true)]
        public string name = "";

        [EditorHelp("Use Order", "Select the order in which the audio mixer groups will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects an audio mixer group.", "")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;

        [EditorArray("Add Audio Mixer Group",
                     "Adds an audio mixer group.",
                     "",
                     "Remove",
                     "Removes this audio mixer group.",
                     "",
                     noRemoveCount = 1,
                     isCopy = true,
                     isMove = true,
                     enbox = true)]
        public SchematicAudioMixerGroupSingle[] mixerGroup = new SchematicAudioMixerGroupSingle[] { new SchematicAudioMixerGroupSingle() };

        public SchematicRuntimeResource<SchematicAudioMixerGroup, AudioMixerGroup> CreateRuntime()
        {
            return new SchematicRuntimeResource<SchematicAudioMixerGroup, AudioMixerGroup>(this);
        }

        public AudioMixerGroup Get(int index)
        {
            // The range check matches SchematicAudioMixer.Get: out-of-range indices give null.
            if (index >= 0 && index < mixerGroup.Length)
            {
                return mixerGroup[index].MixerGroup;
            }
            return null;
        }

        public ResourceOrderType UseOrder
        {
            get { return useOrder; }
        }

        public int Count
        {
            get { return mixerGroup.Length; }
        }
    }

    public class SchematicAudioMixerGroupSingle : BaseData
    {
        private AudioMixerGroup usedMixerGroup;

        [EditorHelp("Audio Mixer Group", "Select the audio mixer group you want to use.", "")]
        public AssetSource<AudioMixerGroup> mixerGroup = new AssetSource<AudioMixerGroup>();

        public AudioMixerGroup MixerGroup
        {
            get
            {
                // The AssetSource is converted to AudioMixerGroup only while the cache is null;
                // Unity's equality also treats a destroyed group as null, which triggers a new
                // conversion.
                if (usedMixerGroup == null)
                {
                    usedMixerGroup = mixerGroup;
                }
                return usedMixerGroup;
            }
        }
    }

    public class SchematicAudioMixerSingle : BaseData
    {
        private AudioMixer usedMixer;

        [EditorHelp("Audio Mixer", "Select the audio mixer you want to use.", "")]
        public AssetSource<AudioMixer> mixer = new AssetSource<AudioMixer>();

        public AudioMixer Mixer
        {
            get
            {
                // Once a mixer is cached, reassigning the mixer field has no effect on this
                // property; a source that yields null is converted again on each access.
                if (usedMixer == null)
                {
                    usedMixer = mixer;
                }
                return usedMixer;
            }
        }
    }
}
