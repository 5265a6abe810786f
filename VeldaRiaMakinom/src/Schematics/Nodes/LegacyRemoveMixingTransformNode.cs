/*
 * Removes a child transform from the mixing set of a named legacy animation state on every
 * Animation component found for the selected objects. After checking that the clip name is not
 * empty, it reads the child path once and resolves it under each component's own transform. It
 * passes the result to RemoveMixingTransform for each component holding that state, and the node
 * always continues to the next node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Removes a transform that shouldn't be animated from an animation clip.
    /// </summary>
    [EditorHelp("Remove Mixing Transform", "Removes a transform that shouldn't be animated from an animation clip.", "")]
    [NodeInfo("Animation/Legacy Animation")]
    public class LegacyRemoveMixingTransformNode : BaseSchematicNode
    {
        [EditorHelp("Animation Name",
            "Define the name of the animation clip that will be changed.", "")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        
        /// <summary>
        /// The path is resolved relative to each Animation component's transform, not relative to
        /// the selected object.
        /// </summary>
        [EditorHelp("Child Object",
            "Define the child object of the animated object that will be used.\n" +
            "Define the child as Path/To/Child, use / to separate game objects in the hierarchy.", "")]
        public StringValue<SchematicObjectSelection> childObject = new StringValue<SchematicObjectSelection>();
        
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
            // An empty clip name skips the lookup and the removal, but the flow still continues.
            if (name != "")
            {
                // Read once and reused for every component.
                string childName = childObject.GetValue(schematic);
                List<Animation> animations = usedObject.GetAllComponents<Animation>(schematic, componentScope);
                for (int i = 0; i < animations.Count; i++)
                {
                    // Only components that exist and have a state of this name are touched.
                    if (animations[i] != null && animations[i][name] != null)
                    {
                        // Unlike adding, removal takes no recursive flag; only the resolved
                        // transform is passed.
                        animations[i][name].RemoveMixingTransform(
                            TransformHelper.GetChild(childName, animations[i].transform));
                    }
                }
            }

            // Always reached, so the node finishes even when nothing matched.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the name of this node displayed as second line on the node.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeDetails()
        {
            // Joins the object, clip name and child path for the node's second line.
            return usedObject.ToString() + ": " + name.ToString() + " " + childObject.ToString();
        }

        /// <summary>
        /// Gets the node's title color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
