/*
 * Sets the wrap mode either on each found legacy Animation component itself or on one named state
 * of it, depending on setComponent. Execute gathers all Animation components for the selected
 * objects and applies the mode to each non-null one, looking up the state only in clip mode. The
 * node then continues to the next node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Changes the wrap mode of an animation clip or animation component.
    /// </summary>
    [EditorHelp("Animation Wrap Mode", "Changes the wrap mode of an animation clip or animation component.", "")]
    [NodeInfo("Animation/Legacy Animation")]
    public class LegacyAnimationWrapModeNode : BaseSchematicNode
    {
        /// <summary>
        /// Switches the target: the Animation component's own wrapMode when true, a named
        /// AnimationState when false; the editor hides the name field when true.
        /// </summary>
        [EditorHelp("Set Component",
            "Set the wrap mode of the animation component instead of an animation clip.", "")]
        public bool setComponent = false;
        
        [EditorHelp("Animation Name",
            "Define the name of the animation clip that will be changed.", "")]
        [EditorCondition("setComponent", false)]
        [EditorEndCondition]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        
        /// <summary>
        /// The same mode is written to every target found; Once is the default.
        /// </summary>
        [EditorHelp("Wrap Mode",
            "Select the wrap mode that will be used.", "")]
        public WrapMode wrapMode = WrapMode.Once;
        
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
            // In component mode the name value is not evaluated and stays empty. Unlike the other
            // clip nodes there is no early exit for an empty name, so the component search always
            // runs.
            string name = this.setComponent ? "" : this.name.GetValue(schematic);
            List<Animation> animations = usedObject.GetAllComponents<Animation>(schematic, componentScope);
            for (int i = 0; i < animations.Count; i++)
            {
                if (animations[i] != null)
                {
                    // Component mode needs no state lookup, so the mode is written to every
                    // non-null component found.
                    if (setComponent)
                    {
                        animations[i].wrapMode = wrapMode;
                    }
                    else if (animations[i][name] != null)
                    {
                        // Only reached in clip mode when the component has a state with this name;
                        // otherwise the component is skipped.
                        animations[i][name].wrapMode = wrapMode;
                    }
                }
            }

            // Continues in both modes once all components are handled.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the name of this node displayed as second line on the node.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeDetails()
        {
            // Leaves out the clip name in component mode, so only the object and the wrap mode are
            // shown.
            return usedObject.ToString() + ": " + (setComponent ? "" : name.ToString() + " ") + wrapMode.ToString();
        }

        /// <summary>
        /// Gets the node's title color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
