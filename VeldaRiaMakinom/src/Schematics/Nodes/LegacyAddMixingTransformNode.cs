/*
 * Adds a child transform to a named legacy animation state's mixing set on every Animation
 * component found for the selected objects, so that state only animates that part of the
 * hierarchy. Execute reads the clip name and, if it is not empty, reads the child path once. For
 * each found component that has a state with that name, it resolves the path relative to that
 * component's own transform. The node continues to the next node whether or not anything was
 * changed.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Adds a transform that should be animated to an animation clip.
    /// </summary>
    [EditorHelp("Add Mixing Transform", "Adds a transform that should be animated to an animation clip.", "")]
    [NodeInfo("Animation/Legacy Animation")]
    public class LegacyAddMixingTransformNode : BaseSchematicNode
    {
        [EditorHelp("Animation Name",
            "Define the name of the animation clip that will be changed.", "")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        
        /// <summary>
        /// The path is read once per execution but resolved separately under each Animation
        /// component's transform, so the same path can pick a different child per component.
        /// </summary>
        [EditorHelp("Child Object",
            "Define the child object of the animated object that will be used.\n" +
            "Define the child as Path/To/Child, use / to separate game objects in the hierarchy.", "")]
        public StringValue<SchematicObjectSelection> childObject = new StringValue<SchematicObjectSelection>();
        
        /// <summary>
        /// Passed straight to AddMixingTransform; when true, the child's descendants are included
        /// in the mixing set as well.
        /// </summary>
        [EditorHelp("Recursive",
            "All children of the object will also be animated.\n" +
            "If disabled, only the object itself will be animated.", "")]
        public bool recursive = true;
        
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
            // An empty clip name skips all work; the node still finishes below.
            if (name != "")
            {
                string childName = childObject.GetValue(schematic);
                List<Animation> animations = usedObject.GetAllComponents<Animation>(schematic, componentScope);
                for (int i = 0; i < animations.Count; i++)
                {
                    // The Animation indexer gives null when the component has no state with this
                    // name, so such components are left unchanged.
                    if (animations[i] != null && animations[i][name] != null)
                    {
                        animations[i][name].AddMixingTransform(
                            TransformHelper.GetChild(childName, animations[i].transform), recursive);
                    }
                }
            }

            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the name of this node displayed as second line on the node.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeDetails()
        {
            // Joins the object, clip name and child path, adding ' (recursive)' only when
            // recursive is set.
            return usedObject.ToString() + ": " + name.ToString() + " " + childObject.ToString() +
                (recursive ? " (recursive)" : "");
        }

        /// <summary>
        /// Gets the node's title color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
