/*
 * Sets the cutoff frequency and resonance Q of the AudioLowPassFilter on each selected game object
 * that carries an AudioSource or AudioListener. Each value has its own bool flag, and unchecked
 * values are left as the filter has them. Execute obtains filters through ComponentHelper.Get,
 * writes the enabled values, hands the object list to the pooling lists and continues at next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Audio Low Pass Filter", "Changes settings of an audio low pass filter component on a game object.\n" +
                                       "If the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).")]
    [NodeInfo("Audio/Audio Filter")]
    public class AudioLowPassFilterNode : BaseSchematicNode
    {
        [EditorTitleLabel("Audio Object")] public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// Off by default, so the 5000 cutoff below only reaches a filter once this is checked.
        /// </summary>
        [EditorHelp("Set Cutoff Frequency", "Change the cutoff frequency of the audio low pass filter.")]
        [EditorSeparator]
        public bool setCutoffFrequency = false;
        [EditorHelp("Cutoff Frequency (hz)", "Lowpass cutoff frequency in hertz (10 to 22000).\nDefault value: 5000")]
        [EditorCondition("setCutoffFrequency", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> cutoffFrequency = new FloatValue<SchematicObjectSelection>(5000f);
        
        /// <summary>
        /// Gate for lowpassResonanceQ; it can be on while setCutoffFrequency is off.
        /// </summary>
        [EditorHelp("Set Lowpass Resonance Q", "Change the lowpass resonance Q of the low high pass filter.")]
        [EditorSeparator]
        public bool setLowpassResonanceQ = false;
        [EditorHelp("Lowpass Resonance Q", "Determines how much the filter's self-resonance is dampened (1 to 10).\n" +
                                            "Higher Lowpass Resonance Q indicates a lower rate of energy loss i.e. the oscillations die out more slowly.\nDefault value: 1.0")]
        [EditorCondition("setLowpassResonanceQ", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> lowpassResonanceQ = new FloatValue<SchematicObjectSelection>(1f);
        
        public override void Execute(Schematic schematic)
        {
            List<GameObject> objects = usedObject.GetObjects(schematic);
            for (int i = 0; i < objects.Count; i++)
            {
                // The null check must come first, because GetComponent is called on the entry in
                // the same condition.
                if (objects[i] != null &&
                    (objects[i].GetComponent<AudioSource>() != null || objects[i].GetComponent<AudioListener>() != null))
                {
                    var filter = ComponentHelper.Get<AudioLowPassFilter>(objects[i]);
                    // A null filter means the object is skipped without any failure branch.
                    if (filter != null)
                    {
                        // Example: with only setLowpassResonanceQ checked and the default 1, every
                        // qualifying filter gets lowpassResonanceQ 1 and keeps its cutoff
                        // frequency.
                        if (setCutoffFrequency)
                        {
                            filter.cutoffFrequency = cutoffFrequency.GetValue(schematic);
                        }
                        if (setLowpassResonanceQ)
                        {
                            filter.lowpassResonanceQ = lowpassResonanceQ.GetValue(schematic);
                        }
                    }
                }
            }
            // The list goes to the pooling lists only after the loop is done with it.
            Maki.Pooling.GameObjectLists.Add(objects);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }
        public override Color EditorColor => Maki.EditorSettings.animationNodeColor;
    }
}
