/*
 * Component condition that passes when the call's user object, or one of its children, carries an
 * active tagged machine whose start settings match the configured tags under the All or One rule.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Has Tagged Machine", "Checks if the game object has a tagged machine with defined tags.")]
    public class HasTaggedMachineComponentCondition : BaseComponentCondition
    {
        [EditorHelp("Needed Tags", "Either all or only one of the tags must match.")]
        public Needed neededTags = Needed.One;
        [EditorHelp("Tag", "Define the tag that will be checked.")]
        [EditorArray("Add Tag", "Adds a tag that will be checked.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
        public string[] tag = new string[0];

        public override string ToString()
        {
            return "Has Tagged Machine";
        }

        public override bool Check(DataCall call)
        {
            // With no user object the check fails right away.
            if(call.UserGameObject != null)
            {
                // GetComponentsInChildren without an includeInactive argument includes the object
                // itself and skips components on inactive objects.
                TaggedMachineComponent[] taggedMachine = call.UserGameObject.GetComponentsInChildren<TaggedMachineComponent>();
                for(int i = 0; i < taggedMachine.Length; i++)
                {
                    // The first active, enabled machine whose tags pass CheckTags ends the search
                    // with true. If none passes, the result is false.
                    if(taggedMachine[i] != null && taggedMachine[i].isActiveAndEnabled && taggedMachine[i].settings.startSetting.CheckTags(tag, neededTags))
                        return true;
                }
            }
            return false;
        }
    }
}
