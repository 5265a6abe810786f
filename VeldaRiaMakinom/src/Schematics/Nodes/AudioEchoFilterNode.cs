/*
 * Sets any mix of decay ratio, delay, dry mix and wet mix on the AudioEchoFilter of each selected
 * game object. Each setting pairs a bool flag with a FloatValue, and an unchecked setting leaves
 * the filter's current value alone. Execute keeps only objects with an AudioSource or
 * AudioListener and obtains the filter via ComponentHelper.Get. It then writes the enabled values
 * in a fixed order, passes the object list to the pooling lists and continues at next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Audio Echo Filter", "Changes settings of an audio echo filter component on a game object.\n" +
                                       "If the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).")]
    [NodeInfo("Audio/Audio Filter")]
    public class AudioEchoFilterNode : BaseSchematicNode
    {
        [EditorTitleLabel("Audio Object")] public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// Gate for decayRatio; while it is false the 0.5 default below is never written to any
        /// filter.
        /// </summary>
        [EditorHelp("Set Decay Ratio", "Change the decay ratio of the audio echo filter.")]
        [EditorSeparator]
        public bool setDedayRatio = false;
        [EditorHelp("Decay Ratio", "The echo decay per delay (0 to 1).\n1.0 = No decay, 0.0 = total decay (i.e. simple 1 line delay).\nDefault value: 0.5")]
        [EditorCondition("setDedayRatio", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> decayRatio = new FloatValue<SchematicObjectSelection>(0.5f);
        
        [EditorHelp("Set Delay", "Change the delay of the audio echo filter.")]
        [EditorSeparator]
        public bool setDelay = false;
        /// <summary>
        /// The value goes straight into the filter's delay; this node does not clamp it to the 10
        /// to 5000 range named in the help text.
        /// </summary>
        [EditorHelp("Delay (ms)", "The echo delay in milliseconds (10 to 5000).\n1.0 = No decay, 0.0 = total decay (i.e. simple 1 line delay).\nDefault value: 500")]
        [EditorCondition("setDelay", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> delay = new FloatValue<SchematicObjectSelection>(500f);
        
        [EditorHelp("Set Dry Mix", "Change the dry mix of the audio echo filter.")]
        [EditorSeparator]
        public bool setDryMix = false;
        [EditorHelp("Dry Mix", "The volume of original signal to pass to output (0 to 1).\nDefault value: 1.0")]
        [EditorCondition("setDryMix", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> dryMix = new FloatValue<SchematicObjectSelection>(1f);
        
        [EditorHelp("Set Wet Mix", "Change the dry mix of the audio echo filter.")]
        [EditorSeparator]
        public bool setWetMix = false;
        [EditorHelp("Wet Mix", "The volume of echo signal to pass to output (0 to 1).\nDefault value: 1.0")]
        [EditorCondition("setWetMix", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> wetMix = new FloatValue<SchematicObjectSelection>(1f);
        
        public override void Execute(Schematic schematic)
        {
            List<GameObject> objects = usedObject.GetObjects(schematic);
            for (int i = 0; i < objects.Count; i++)
            {
                // Null entries are skipped, and ComponentHelper.Get is only reached for objects
                // carrying an AudioSource or AudioListener.
                if (objects[i] != null &&
                    (objects[i].GetComponent<AudioSource>() != null || objects[i].GetComponent<AudioListener>() != null))
                {
                    var filter = ComponentHelper.Get<AudioEchoFilter>(objects[i]);
                    if (filter != null)
                    {
                        // The four writes are independent. For example, with only setDelay and
                        // setWetMix checked and default values, each matching filter gets delay
                        // 500 and wetMix 1, while decayRatio and dryMix keep what they had.
                        if (setDedayRatio)
                        {
                            filter.decayRatio = decayRatio.GetValue(schematic);
                        }
                        if (setDelay)
                        {
                            // Each enabled FloatValue is evaluated once per matching object, not
                            // once per node run.
                            filter.delay = delay.GetValue(schematic);
                        }
                        if (setDryMix)
                        {
                            filter.dryMix = dryMix.GetValue(schematic);
                        }
                        if (setWetMix)
                        {
                            filter.wetMix = wetMix.GetValue(schematic);
                        }
                    }
                }
            }
            // The list is handed over only after the loop finishes reading it; any new use of
            // objects belongs above this line.
            Maki.Pooling.GameObjectLists.Add(objects);
            // Continues on next whether or not any filter was found or changed.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }
        public override Color EditorColor => Maki.EditorSettings.animationNodeColor;
    }
}
