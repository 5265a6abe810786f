/*
 * Schematic node that rewinds legacy Animation components on the selected objects, either all
 * their clips or a single named clip, then continues to next. Components are gathered within the
 * chosen scope, and null entries are skipped. An empty result simply continues.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [NodeInfo("Animation/Legacy Animation")]
    [EditorHelp("Rewind Animation", "Rewinds an animation clip or all animations of a game object.")]
    public class LegacyRewindAnimationNode : BaseSchematicNode
    {
        [EditorHelp("All", "Rewind all animations of the game object.")]
        public bool all = false;
        [EditorCondition("all", false)]
        [EditorEndCondition]
        [EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of the 'Animator' component that will be used:\n" +
            "- In Object: A component attached to the game object.\n" +
            "- In Children: A component attached to the game object or any child object.\n" +
            "- In Parent: A component attached to the game object or any parent object.\n" +
            "- From Root: A component attached to the game object's root or any child object (from the root).")]
        public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;
        public override void Execute(Schematic schematic)
        {
            // The name is resolved once before the loop, so every component is rewound with the
            // same clip name. With all set it is not evaluated, and the placeholder is never
            // passed on.
            var tmpName = all ? "" : name.GetValue(schematic);
            var components = usedObject.GetAllComponents<Animation>(schematic, componentScope);
            for(int i=0; i<components.Count; i++)
            {
                if(null != components[i])
                {
                    // Rewind() with no argument resets all clips on the component, while
                    // Rewind(tmpName) resets only the named one.
                    if(all)
                    {
                        components[i].Rewind();
                    }
                    else
                    {
                        components[i].Rewind(tmpName);
                    }
                }
            }
            // Rewinding completes immediately, so the node finishes in the same call.
            schematic.NodeFinished(next);
        }
        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + (all ? "All" : name.ToString());
        }
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.animationNodeColor; }
        }
    }
}
