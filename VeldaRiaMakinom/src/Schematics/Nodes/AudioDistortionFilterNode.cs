/*
 * Sets the distortion level of an AudioDistortionFilter on each selected game object that carries
 * an AudioSource or AudioListener. Execute gets the object list from usedObject, obtains each
 * filter through ComponentHelper.Get and writes the level only while setDistortion is checked. The
 * list then goes to Maki.Pooling.GameObjectLists and control moves on to next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Audio Distortion Filter", "Changes settings of an audio distortion filter component on a game object.\n" +
                                       "If the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).")]
    [NodeInfo("Audio/Audio Filter")]
    public class AudioDistortionFilterNode : BaseSchematicNode
    {
        [EditorTitleLabel("Audio Object")] public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Set Distortion Level", "Change the distortion level of the audio distortion filter.")]
        [EditorSeparator]
        public bool setDistortion = false;
        [EditorHelp("Distortion Level", "The distortion value (0 to 1).\nDefault value: 0.5")]
        [EditorCondition("setDistortion", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> distortionLevel = new FloatValue<SchematicObjectSelection>(0.5f);
        
        public override void Execute(Schematic schematic)
        {
            List<GameObject> objects = usedObject.GetObjects(schematic);
            for (int i = 0; i < objects.Count; i++)
            {
                // Null entries and objects with neither audio component are skipped before
                // ComponentHelper.Get is called, so no filter is requested for them.
                if (objects[i] != null &&
                    (objects[i].GetComponent<AudioSource>() != null || objects[i].GetComponent<AudioListener>() != null))
                {
                    var filter = ComponentHelper.Get<AudioDistortionFilter>(objects[i]);
                    // A null filter skips the object; the node has no failure branch.
                    if (filter != null)
                    {
                        if (setDistortion)
                        {
                            // GetValue runs again for each matching object; with three matching
                            // objects it is evaluated three times.
                            filter.distortionLevel = distortionLevel.GetValue(schematic);
                        }
                    }
                }
            }
            // Stays after the loop, which is the last reader of objects.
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
