namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Check if the HUD's user being a defined content/thing.<br />
    /// Uses 'Tooltip' type HUD checks, but doesn't require a tooltip HUD.
    /// </summary>
    [EditorSettingInfo("HUD User", "Check if the HUD's user being a defined content/thing.\nUses 'Tooltip' type HUD checks, but doesn't require a tooltip HUD.")]
    public class HUDUserHUDCondition : BaseHUDCondition
    {
        /// <summary>
        /// The combination of tooltip checks necessary to make the HUD active.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one user checks must be valid.", "")]
        public Needed needed = Needed.One;
        /// <summary>
        /// The tooltip checks that have to be valid.
        /// </summary>
        [EditorSeparator,
         EditorLabel("Add no user checks to display for all users.\nIf a user check is added, only HUD users that match one of the checks will be displayed."),
         EditorArray("Add User Check", "Adds a type of user that will be valid.", "", "Remove", "Removes this user check.", "",
             isCopy = true, isMove = false, foldout = true, foldoutText = new[] {"User Check", "Define the type of user that will be displayed.", ""}),
         EditorEndFoldout]
        public TooltipCheck[] check = new TooltipCheck[0];

        /// <summary>
        /// Checks if the HUD's user matches any of the tooltip checks.
        /// </summary>
        /// <param name="call">The data call with information of the call origin.</param>
        /// <returns>
        /// True if the HUD's user matches any of the tooltip checks or there are no tooltip checks, 
        /// false if the HUD's user does not match any of the tooltip checks.
        /// </returns>
        public override bool Check(DataCall call)
        {
            // An empty check array is valid for every user, as the editor label states, so adding
            // no checks shows the HUD for all users.
            return TooltipCheck.Check(call.User, check, needed);
        }

        /// <summary>
        /// Returns the name of this HUD condition setting.
        /// </summary>
        /// <returns>A string with the name of this HUD condition setting.</returns>
        public override string ToString()
        {
            return "HUD User";
        }
    }
}
