using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Check if the HUD's user has a tagged machine with defined tags.
    /// </summary>
    [EditorSettingInfo("Has Tagged Machine", "Check if the HUD's user has a tagged machine with defined tags.")]
    public class HasTaggedMachineHUDCondition : BaseHUDCondition
    {
        /// <summary>
        /// Defines if all or one tag has to match.
        /// </summary>
        [EditorHelp("Needed Tags", "Either all or only one of the tags must match.", "")]
        public Needed neededTags = Needed.One;
        /// <summary>
        /// The tags that will be checked.
        /// </summary>
        [EditorHelp("Tag", "Define the tag that will be checked.", ""),
         EditorArray("Add Tag", "Adds a tag that will be checked.", "", "Remove", "Removes this tag.", "",
             isHorizontal = true)]
        public string[] tag = new string[0];

        /// <summary>
        /// Checks if the HUD's user has a tagged machine with matching tags.
        /// </summary>
        /// <param name="call">The data call with information of the call origin.</param>
        /// <returns>
        /// True if the HUD's user has a tagged machine with matching tags, 
        /// false if the HUD's user doesn't have a tagged machine with matching tags.
        /// </returns>
        public override bool Check(DataCall call)
        {
            GameObject user = ComponentHelper.ToGameObject(call.User);
            if(user != null)
            {
                // Searches the user and all of its children, so a tagged machine on a child object
                // also satisfies the condition.
                TaggedMachineComponent[] machines = user.GetComponentsInChildren<TaggedMachineComponent>();
                for (int i = 0; i < machines.Length; i++)
                {
                    // Null and disabled machines are skipped, so only an active, enabled machine
                    // with matching start tags counts.
                    if (machines[i] != null && machines[i].isActiveAndEnabled && 
                        machines[i].settings.startSetting.CheckTags(tag, neededTags) == true)
                    {
                        // The first match ends the search; the order of the machines does not
                        // affect the result.
                        return true;
                    }
                }
            }
            // A user that can't be turned into a game object, or that has no matching machine,
            // makes the condition fail.
            return false;
        }

        /// <summary>
        /// Returns the name of this HUD condition setting.
        /// </summary>
        /// <returns>A string with the name of this HUD condition setting.</returns>
        public override string ToString()
        {
            return "Has Tagged Machine";
        }
    }
}
