/*
 * Sets the blend mode of a named legacy animation state on every Animation component found for the
 * selected objects within the chosen scope. Nothing is changed when the clip name evaluates to
 * empty or a component lacks that state, and the node moves on to the next node in every case.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Changes the blend mode of an animation clip.
    /// </summary>
    [EditorHelp("Animation Blend Mode", "Changes the blend mode of an animation clip.", "")]
    [NodeInfo("Animation/Legacy Animation")]
    public class LegacyAnimationBlendModeNode : BaseSchematicNode
    {
        [EditorHelp("Animation Name",
            "Define the name of the animation clip that will be changed.", "")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        
        /// <summary>
        /// Applied to each matching state as it is; Blend is the default.
        /// </summary>
        [EditorHelp("Blend Mode",
            "Select the blend mode that will be used.", "")]
        public AnimationBlendMode blendMode = AnimationBlendMode.Blend;
        
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        /// <summary>
        /// Decides where GetAllComponents looks for Animation components relative to each selected
        /// object; the default is the object itself.
        /// </summary>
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
            // With an empty name no component is searched, but the flow continues below.
            if (name != "")
            {
                List<Animation> animations = usedObject.GetAllComponents<Animation>(schematic, componentScope);
                for (int i = 0; i < animations.Count; i++)
                {
                    // Two checks: a missing component and a component without a state of this name
                    // are both skipped.
                    if (animations[i] != null && animations[i][name] != null)
                    {
                        animations[i][name].blendMode = blendMode;
                    }
                }
            }

            // Reached on every path, so this node never stops the schematic.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the name of this node displayed as second line on the node.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + name.ToString() + " " + blendMode.ToString();
        }

        /// <summary>
        /// Gets the node's title color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
