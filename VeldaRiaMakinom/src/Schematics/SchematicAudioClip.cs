/*
 * Describes a list of audio clips chosen in the editor and returns one by index.
 * SchematicAudioClip holds the array and its order setting, and each SchematicAudioClipSingle
 * turns its asset source into a clip on first use and keeps it.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class SchematicAudioClip : BaseData, ISchematicResource<AudioClip>
    {
        [EditorHelp("Name", "The name of this audio clip.\nWill only be displayed in the editor.", "")]
        [EditorWidth(true)]
        public string name = "";

        [EditorHelp("Use Order", "Select the order in which the audio clips will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects an audio clip.", "")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;

        /// <summary>
        /// Starts with one entry, so Count is 1 for a new instance.
        /// </summary>
        [EditorArray("Add Audio Clip",
                     "Adds an audio clip.",
                     "",
                     "Remove",
                     "Removes this audio clip.",
                     "",
                     noRemoveCount = 1,
                     isCopy = true,
                     isMove = true,
                     enbox = true)]
        public SchematicAudioClipSingle[] clip = new SchematicAudioClipSingle[] { new SchematicAudioClipSingle() };

        public SchematicRuntimeResource<SchematicAudioClip, AudioClip> CreateRuntime()
        {
            return new SchematicRuntimeResource<SchematicAudioClip, AudioClip>(this);
        }

        public AudioClip Get(int index)
        {
            // Out-of-range indices return null instead of throwing; with three entries, index 3 or
            // -1 gives null.
            if (index >= 0 && index < clip.Length)
            {
                return clip[index].Clip;
            }
            return null;
        }

        public ResourceOrderType UseOrder
        {
            get { return useOrder; }
        }

        public int Count
        {
            get { return clip.Length; }
        }
    }

    public class SchematicAudioClipSingle : BaseData
    {
        private AudioClip usedClip;

        [EditorHelp("Audio Clip", "Select the audio clip you want to use.", "")]
        public AssetSource<AudioClip> clip = new AssetSource<AudioClip>();

        public AudioClip Clip
        {
            get
            {
                // Filled through AssetSource's conversion to AudioClip only while the cache is
                // empty; after that, changes to clip are ignored, and a source that yields null is
                // read again on each access.
                if (usedClip == null)
                {
                    usedClip = clip;
                }
                return usedClip;
            }
        }
    }
}
