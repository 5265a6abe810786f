/*
 * Sets either the speed or the normalized speed of a named legacy animation state on every
 * Animation component found for the selected objects. The speed value is evaluated once, after
 * checking that the clip name is not empty, then written to each component that has that state.
 * The normalized flag decides which property receives it, and the node continues to the next node
 * in all cases.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Changes the speed of an animation clip.
    /// </summary>
    [EditorHelp("Animation Speed", "Changes the speed of an animation clip.", "")]
    [NodeInfo("Animation/Legacy Animation")]
    public class LegacyAnimationSpeedNode : BaseSchematicNode
    {
        [EditorHelp("Animation Name",
            "Define the name of the animation clip that will be changed.", "")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        
        /// <summary>
        /// Chooses which AnimationState property receives the value: normalizedSpeed when true,
        /// speed otherwise.
        /// </summary>
        [EditorHelp("Set Normalized Speed",
            "Set the normalized speed instead of the speed.", "")]
        public bool normalized = false;
        
        [EditorHelp("Animation Speed",
            "Define the speed that will be used.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> speed = new FloatValue<SchematicObjectSelection>();
        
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
                // Read once per execution, so all components receive the same value even if the
                // source could change between them.
                float speed = this.speed.GetValue(schematic);
                List<Animation> animations = usedObject.GetAllComponents<Animation>(schematic, componentScope);
                for (int i = 0; i < animations.Count; i++)
                {
                    // The indexer returns null for an unknown state name, so such components are
                    // skipped.
                    if (animations[i] != null && animations[i][name] != null)
                    {
                        // The flag only picks the target property; the value is passed unchanged
                        // in both cases.
                        if (normalized)
                        {
                            animations[i][name].normalizedSpeed = speed;
                        }
                        else
                        {
                            animations[i][name].speed = speed;
                        }
                    }
                }
            }

            // Runs whether or not any component was changed.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the name of this node displayed as second line on the node.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeDetails()
        {
            // Appends ' (normalized)' so the editor shows which property is set.
            return usedObject.ToString() + ": " + name.ToString() + " " + speed.ToString() +
                (normalized ? " (normalized)" : "");
        }

        /// <summary>
        /// Gets the node's title color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
