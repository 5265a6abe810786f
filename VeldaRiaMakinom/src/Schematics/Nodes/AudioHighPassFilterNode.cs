/*
 * Sets the cutoff frequency and resonance Q of the AudioHighPassFilter on each selected game
 * object that has an AudioSource or AudioListener. Two bool flags gate the two FloatValues, so
 * either setting can be changed alone. Execute walks the selected objects, obtains the filter
 * through ComponentHelper.Get and applies the enabled values. It then passes the list to the
 * pooling lists and moves on to next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Audio High Pass Filter", "Changes settings of an audio high pass filter component on a game object.\n" +
                                       "If the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).")]
    [NodeInfo("Audio/Audio Filter")]
    public class AudioHighPassFilterNode : BaseSchematicNode
    {
        [EditorTitleLabel("Audio Object")] public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// When false, the filter's cutoffFrequency keeps its current value and the 5000 default
        /// below is not applied.
        /// </summary>
        [EditorHelp("Set Cutoff Frequency", "Change the cutoff frequency of the audio high pass filter.")]
        [EditorSeparator]
        public bool setCutoffFrequency = false;
        [EditorHelp("Cutoff Frequency (hz)", "Highpass cutoff frequency in hertz (10 to 22000).\nDefault value: 5000")]
        [EditorCondition("setCutoffFrequency", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> cutoffFrequency = new FloatValue<SchematicObjectSelection>(5000f);
        
        /// <summary>
        /// Gate for highpassResonanceQ, independent of setCutoffFrequency.
        /// </summary>
        [EditorHelp("Set Highpass Resonance Q", "Change the highpass resonance Q of the audio high pass filter.")]
        [EditorSeparator]
        public bool setHighpassResonanceQ = false;
        [EditorHelp("Highpass Resonance Q", "Determines how much the filter's self-resonance is dampened (1 to 10).\n" +
                                            "Higher Highpass resonance Q indicates a lower rate of energy loss i.e. the oscillations die out more slowly.\nDefault value: 1.0")]
        [EditorCondition("setHighpassResonanceQ", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> highpassResonanceQ = new FloatValue<SchematicObjectSelection>(1f);
        
        public override void Execute(Schematic schematic)
        {
            List<GameObject> objects = usedObject.GetObjects(schematic);
            for (int i = 0; i < objects.Count; i++)
            {
                // Null entries and objects with neither an AudioSource nor an AudioListener are
                // left out before any filter is requested.
                if (objects[i] != null &&
                    (objects[i].GetComponent<AudioSource>() != null || objects[i].GetComponent<AudioListener>() != null))
                {
                    var filter = ComponentHelper.Get<AudioHighPassFilter>(objects[i]);
                    // Objects for which ComponentHelper.Get yields null are passed over without
                    // error.
                    if (filter != null)
                    {
                        // With both flags off the node still visits each qualifying object and
                        // obtains its filter, but writes nothing.
                        if (setCutoffFrequency)
                        {
                            // Re-evaluated per object, so two qualifying objects mean two GetValue
                            // calls.
                            filter.cutoffFrequency = cutoffFrequency.GetValue(schematic);
                        }
                        if (setHighpassResonanceQ)
                        {
                            filter.highpassResonanceQ = highpassResonanceQ.GetValue(schematic);
                        }
                    }
                }
            }
            // Runs after the loop has finished with objects; nothing below reads the list.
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
