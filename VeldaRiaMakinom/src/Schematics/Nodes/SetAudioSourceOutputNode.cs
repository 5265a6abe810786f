/*
 * Routes audio sources found on the selected objects to one audio mixer group. Execute resolves
 * the group once, collects AudioSource components through usedObject.GetAllComponents using the
 * chosen scope, assigns the group to each source and continues at next.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Set Audio Source Output", "Set the output of an audio source to a defined audio mixer group.")]
    [NodeInfo("Audio/Audio Mixer", "Audio/Audio")]
    public class SetAudioSourceOutputNode : BaseSchematicNode
    {
        [EditorTitleLabel("Audio Source")] public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// Passed to GetAllComponents and decides where sources are searched; the Single scopes
        /// yield at most one source per object, and the All scopes can yield several.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of audio sources that will be used:\n" +
                             "- Single: A single audio source attached to the game object.\n" +
                             "- In Children: A single audio source attached to the game object or any child object.\n" +
                             "- In Parent: A single audio source attached to the game object or any parent object.\n" +
                             "- From Root: A single audio source attached to the game object's root or any child object (from the root).\n" +
                             "- All: All audio sources attached to the game object.\n" +
                             "- All In Children: All audio sources attached to the game object and child objects.\n" +
                             "- All In Parent: All audio sources attached to the game object and parent objects.\n" +
                             "- All From Root: All audio sources attached to the game object's root and child objects (from the root).")] public ComponentScope scope = ComponentScope.Single;
        [EditorHelp("Output Mixer Group", "Select the audio mixer group that will be used as output.")] [EditorSeparator] public SchematicAudioMixerGroupSelection outputMixerGroup = new SchematicAudioMixerGroupSelection();
        
        public override void Execute(Schematic schematic)
        {
            // Resolved once before the loop, so every source gets the same group instance.
            UnityEngine.Audio.AudioMixerGroup group = outputMixerGroup.GetAudioMixerGroup(schematic);
            // Both the selected objects and the scope decide this list; an empty list means
            // nothing is changed, but the node still continues.
            var comps = usedObject.GetAllComponents<AudioSource>(schematic, scope);
            for (int i = 0; i < comps.Count; i++)
            {
                // Null entries in the component list are skipped.
                if (comps[i] != null)
                {
                    // A null group is assigned as is, removing any mixer group from the source;
                    // SetOutputMixerGroupNode checks for null instead.
                    comps[i].outputAudioMixerGroup = group;
                }
            }
            // This node has no failure branch.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + outputMixerGroup.ToString();
        }
        public override UnityEngine.Color EditorColor => Maki.EditorSettings.animationNodeColor;
    }
}
