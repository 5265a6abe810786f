/*
 * Schematic node that assigns one culling type to every legacy Animation component found on the
 * selected objects within the chosen scope, then moves straight on to the next node.
 * GetNodeDetails and EditorColor only feed the editor's node display.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [NodeInfo("Animation/Legacy Animation")]
    [EditorHelp("Animation Culling Type", "Changes the culling type of the animation component.")]
    public class LegacyAnimationCullingTypeNode : BaseSchematicNode
    {
        [EditorHelp("Culling Type", "Select the culling type that will be used.")]
        public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of the 'Animator' component that will be used:\n" +
            "- In Object: A component attached to the game object.\n" +
            "- In Children: A component attached to the game object or any child object.\n" +
            "- In Parent: A component attached to the game object or any parent object.\n" +
            "- From Root: A component attached to the game object's root or any child object (from the root).")]
        public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;
        /// <summary>
        /// Runs synchronously. Objects with no Animation yield no entries, and the node still
        /// finishes through next, so the schematic never stalls here.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            var components = usedObject.GetAllComponents<Animation>(schematic, componentScope);
            for(int i=0; i<components.Count; i++)
            {
                // Entries in the returned list can be null, so each one is checked before the
                // property is written.
                if(null != components[i])
                {
                    components[i].cullingType = cullingType;
                }
            }
            schematic.NodeFinished(next);
        }
        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + cullingType.ToString();
        }
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.animationNodeColor; }
        }
    }
}
