/*
 * Sets the playback position of a named legacy animation state, in seconds or normalized, on every
 * Animation component found for the selected objects. The time value is read once, after the clip
 * name is checked for being empty, then written to each component holding that state. The
 * normalized flag picks between the normalizedTime and time properties, and execution always
 * continues to the next node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Changes the time of an animation clip.
    /// </summary>
    [EditorHelp("Animation Time", "Changes the time of an animation clip.", "")]
    [NodeInfo("Animation/Legacy Animation")]
    public class LegacyAnimationTimeNode : BaseSchematicNode
    {
        [EditorHelp("Animation Name",
            "Define the name of the animation clip that will be changed.", "")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        
        /// <summary>
        /// When true the value goes to normalizedTime, where, as the help text states, 0.5 means
        /// halfway through the clip; otherwise it goes to time in seconds.
        /// </summary>
        [EditorHelp("Set Normalized Time",
            "Set the normalized time instead of the time.\n" +
            "The normalized time is a value between 0 and 1, where 0 is the start and 1 is the end of the animation.", "")]
        public bool normalized = false;
        
        [EditorHelp("Animation Time",
            "Define the time that will be used.\n" +
            "0 is the start of the animation.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> time = new FloatValue<SchematicObjectSelection>();
        
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        [EditorHelp("Scope",
            "Select the scope of the 'Animator' component that will be used:\n" +
            "- In Object: A component attached to the game object.\n" +
            "- In Children: A component attached to the game object or any child object.\n" +
            "- In Parent: A component attached to the game object or any parent object.\n" +
            "- From Root: A component attached to the game object's root or any child object (from the root).", "")]
        public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;

        /// <summary>
        /// Execute this schematic node.
        /// </summary>
        /// <param name="schematic"></param>
        public override void Execute(Schematic schematic)
        {
            string name = this.name.GetValue(schematic);
            if (name != "")
            {
                // Evaluated only when a clip name exists, and once for all components.
                float time = this.time.GetValue(schematic);
                List<Animation> animations = usedObject.GetAllComponents<Animation>(schematic, componentScope);
                for (int i = 0; i < animations.Count; i++)
                {
                    // Skips null entries and components whose Animation has no state with this
                    // name.
                    if (animations[i] != null && animations[i][name] != null)
                    {
                        // No range check is made here; the value is handed to the chosen property
                        // as evaluated.
                        if (normalized)
                        {
                            animations[i][name].normalizedTime = time;
                        }
                        else
                        {
                            animations[i][name].time = time;
                        }
                    }
                }
            }

            // The schematic always moves on, even when no state matched.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the name of this node displayed as second line on the node.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeDetails()
        {
            // Marks normalized use so the node line tells the two modes apart.
            return usedObject.ToString() + ": " + name.ToString() + " " + time.ToString() +
                (normalized ? " (normalized)" : "");
        }

        /// <summary>
        /// Gets the node's title color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
