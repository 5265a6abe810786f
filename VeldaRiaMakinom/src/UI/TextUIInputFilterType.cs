using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The text UI input filter type.
    /// </summary>
    [EditorSettingInfo("Text", "Filters by the input's main content text.\n" +
        "Uses a bool value input.")]
    public class TextUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
    {
        #region Variables
        /// <summary>
        /// Single Filter
        /// </summary>
        [EditorHelp("Single Filter", "This filter can only be used alone.\n" +
            "Other filters will be disabled if this filter is enabled and this filter will be disabled if any other is enabled.")]
        public bool isSingleFilter = false;
        /// <summary>
        /// Check Unavailable
        /// </summary>
        [EditorHelp("Check Unavailable", "The inputs will be checked if this filter is available.\n" +
            "If no input would be available for this filter, the filter will be unavailable (i.e. can't be used).")]
        public bool checkUnavailable = false;
        /// <summary>
        /// The filter text.
        /// </summary>
        [EditorHelp("Text", "The text used to filter the inputs.", "")]
        [EditorWidth(true)]
        [EditorSeparator]
        public StringValue<GameObjectSelection> text = new StringValue<GameObjectSelection>();
        /// <summary>
        /// Check
        /// </summary>
        [EditorHelp("Check Type", "The check is valid if:\n" +
            "- Is Equal: The input's content equals the defined value.\n" +
            "- Starts With: The input's content starts with the defined value.\n" +
            "- Ends With: The input's content ends with the defined value.\n" +
            "- Contains: The input's content contains the defined value.", "")]
        public StringValueCheck check = StringValueCheck.IsEqual;
        /// <summary>
        /// Ignore Case
        /// </summary>
        [EditorHelp("Ignore Case", "Ignore upper and lower case lettering.")]
        public bool ignoreCase = false;
        #endregion
        
        #region Methods
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.Makinom.UI.TextUIInputFilterType"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.Makinom.UI.TextUIInputFilterType"/>.</returns>
        public override string ToString()
        {
            return GetFoldoutInfo();
        }
        /// <summary>
        /// Gets the foldout info.
        /// </summary>
        public virtual string GetFoldoutInfo()
        {
            // The foldout label shows the configured text value, for example "Text (abc)".
            return "Text (" + text.ToString() + ")";
        }
        /// <summary>
        /// Is single filter?
        /// </summary>
        public override bool IsSingleFilter
        {
            get
            {
                // The editor setting decides whether this filter excludes the others.
                return isSingleFilter;
            }
        }
        /// <summary>
        /// Check unavailable?
        /// </summary>
        public override bool CheckUnavailable
        {
            get
            {
                // When set, CheckAvailable deactivates this filter when no input would pass it.
                return checkUnavailable;
            }
        }
        /// <summary>
        /// Check if the input is displayed.
        /// </summary>
        /// <param name="call">The call of the calling component to use for variable content retrieval.</param>
        /// <param name="inputContent">The input to check.</param>
        /// <param name="filterContent">The filter content to check with.</param>
        public override bool IsInputDisplayed(IDataCall call, UIInputContent inputContent, UIInputContent filterContent)
        {
            // The filter text is read through the call each time, so variable values are current.
            // With ignoreCase both sides are lowercased invariantly; missing main content compares
            // as "".
            if(ignoreCase)
                return ValueHelper.CheckValue(UIText.IsNullOrEmpty(inputContent.mainContent) ? "" : inputContent.mainContent.text.ToLowerInvariant(), text.GetValue(call).ToLowerInvariant(), check);
            else
                return ValueHelper.CheckValue(UIText.IsNullOrEmpty(inputContent.mainContent) ? "" : inputContent.mainContent.text, text.GetValue(call), check);
        }
        #endregion
    }
}
