/*
 * Sets the layer of a named legacy animation state on every Animation component found for the
 * selected objects. The layer comes from a float value evaluated once per execution and truncated
 * to an integer before it is applied to each component that has the state. An empty clip name
 * skips the change, and the node continues either way.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Changes the layer of an animation clip.
    /// </summary>
    [EditorHelp("Animation Layer", "Changes the layer of an animation clip.", "")]
    [NodeInfo("Animation/Legacy Animation")]
    public class LegacyAnimationLayerNode : BaseSchematicNode
    {
        [EditorHelp("Animation Name",
            "Define the name of the animation clip that will be changed.", "")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        
        /// <summary>
        /// Stored as a float so it can come from any float source; Execute casts it with (int),
        /// which truncates toward zero, e.g. 2.7 becomes 2 and -1.5 becomes -1.
        /// </summary>
        [EditorHelp("Animation Layer",
            "Define the animation layer that will be used.\n" +
            "The value will be converted to an integer value.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> layer = new FloatValue<SchematicObjectSelection>();
        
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
                // Evaluated only after the name check, and only once, so every matching component
                // gets the same layer.
                int layer = (int)this.layer.GetValue(schematic);
                List<Animation> animations = usedObject.GetAllComponents<Animation>(schematic, componentScope);
                for (int i = 0; i < animations.Count; i++)
                {
                    // Null entries and components without a state of this name are left untouched.
                    if (animations[i] != null && animations[i][name] != null)
                    {
                        animations[i][name].layer = layer;
                    }
                }
            }

            // Always continues, whether or not any state was changed.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the name of this node displayed as second line on the node.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeDetails()
        {
            // Shows the layer value's own text, not the truncated integer.
            return usedObject.ToString() + ": " + name.ToString() + " " + layer.ToString();
        }

        /// <summary>
        /// Gets the node's title color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
