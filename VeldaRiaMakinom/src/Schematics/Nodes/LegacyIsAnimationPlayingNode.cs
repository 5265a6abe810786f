/*
 * Check node that tests whether legacy Animation components on the selected objects are playing,
 * either any clip or one named clip, and branches to next on success or nextFail otherwise.
 * Execute gathers the components within the chosen scope and hands them to Check. Check returns on
 * the first playing match, so one match among many objects is enough.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [NodeInfo(new string[] { "Animation/Legacy Animation", "Check/Animation" })]
    [EditorHelp("Is Animation Playing", "Checks if a defined animation clip is playing.\n" +
        "If the animation clip is playing, 'Success' will be executed, otherwise 'Failed'.")]
    public class LegacyIsAnimationPlayingNode : BaseSchematicCheckNode
    {
        [EditorHelp("Any", "Checks if any animation is playing.")]
        public bool any = false;
        [EditorCondition("any", false)]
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
            // The clip name is only evaluated when any is false; with any set, the passed string
            // is a placeholder that Check never reads.
            if(Check(usedObject.GetAllComponents<Animation>(schematic, componentScope), any ? "" : name.GetValue(schematic)))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }
        // Returns false for an empty list or one holding only null entries. Example: with three
        // components where only the second plays the named clip, it returns true at i = 1 without
        // looking at the third.
        private bool Check(List<Animation> list, string tmpName)
        {
            for(int i=0; i<list.Count; i++)
            {
                if(null != list[i])
                {
                    // isPlaying covers every clip on the component, while IsPlaying(tmpName)
                    // covers only the named one.
                    if(any)
                    {
                        if(list[i].isPlaying)
                        {
                            return true;
                        }
                    }
                    else if(list[i].IsPlaying(tmpName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + (any ? "Any" : name.ToString());
        }
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.animationNodeColor; }
        }
    }
}
