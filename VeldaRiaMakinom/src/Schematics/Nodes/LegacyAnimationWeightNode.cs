/*
 * Sets the blend weight of a named legacy animation state on every Animation component found for
 * the selected objects in the chosen scope. The weight is evaluated once and applied unchanged to
 * each component that has the state. An empty clip name skips the change, and the node continues
 * to the next node either way.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Changes the weight of an animation clip.
    /// </summary>
    [EditorHelp("Animation Weight", "Changes the weight of an animation clip.", "")]
    [NodeInfo("Animation/Legacy Animation")]
    public class LegacyAnimationWeightNode : BaseSchematicNode
    {
        [EditorHelp("Animation Name",
            "Define the name of the animation clip that will be changed.", "")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        
        /// <summary>
        /// The 0 to 1 range is only stated in the help text; Execute does not clamp the value.
        /// </summary>
        [EditorHelp("Animation Weight",
            "Define the weight that will be used (between 0 and 1).", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> weight = new FloatValue<SchematicObjectSelection>();
        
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
            // An empty name means no lookup and no change.
            if (name != "")
            {
                // Read once so every matching component gets the same weight.
                float weight = this.weight.GetValue(schematic);
                List<Animation> animations = usedObject.GetAllComponents<Animation>(schematic, componentScope);
                for (int i = 0; i < animations.Count; i++)
                {
                    // A missing component or a missing state of this name leaves that entry
                    // unchanged.
                    if (animations[i] != null && animations[i][name] != null)
                    {
                        animations[i][name].weight = weight;
                    }
                }
            }

            // Runs on every path, so the schematic never stalls here.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the name of this node displayed as second line on the node.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeDetails()
        {
            // Joins the object, clip name and weight value for the second node line.
            return usedObject.ToString() + ": " + name.ToString() + " " + weight.ToString();
        }

        /// <summary>
        /// Gets the node's title color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
