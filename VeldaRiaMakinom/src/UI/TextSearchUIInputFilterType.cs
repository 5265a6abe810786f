using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The text search UI input filter type.
    /// </summary>
    [EditorSettingInfo("Text Search", "Filters by the input's main content text using a search field to enter text.\n" +
        "Uses a string value input.")]
    public class TextSearchUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
    {
        #region Variables
        /// <summary>
        /// Single Filter
        /// </summary>
        [EditorHelp("Single Filter", "This filter can only be used alone.\n" +
            "Other filters will be disabled if this filter is enabled and this filter will be disabled if any other is enabled.")]
        public bool isSingleFilter = false;
        /// <summary>
        /// Check
        /// </summary>
        [EditorHelp("Check Type", "The check is valid if:\n" +
            "- Is Equal: The input's content equals the search text.\n" +
            "- Starts With: The input's content starts with the search text.\n" +
            "- Ends With: The input's content ends with the search text.\n" +
            "- Contains: The input's content contains the search text.", "")]
        [EditorSeparator]
        public StringValueCheck check = StringValueCheck.IsEqual;
        /// <summary>
        /// Ignore Case
        /// </summary>
        [EditorHelp("Ignore Case", "Ignore upper and lower case lettering.")]
        public bool ignoreCase = false;
        #endregion
        
        #region Methods
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.Makinom.UI.TextSearchUIInputFilterType"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.Makinom.UI.TextSearchUIInputFilterType"/>.</returns>
        public override string ToString()
        {
            return GetFoldoutInfo();
        }
        /// <summary>
        /// Gets the foldout info.
        /// </summary>
        public virtual string GetFoldoutInfo()
        {
            return "Text Search";
        }
        /// <summary>
        /// Gets the content for the filter.
        /// </summary>
        public override UIInputContent GetContent()
        {
            // This filter uses a string input content instead of the base bool content.
            return CreateContent<UIStringInputContent>();
        }
        /// <summary>
        /// Set the initial state for the filter content (e.g. the content's displayed text).
        /// </summary>
        /// <param name="filterContent">Filter content.</param>
        public override void InitialState(UIInputContent filterContent)
        {
            // The search starts empty, which IsEnabled treats as the filter being off.
            if(filterContent is UIStringInputContent)
            {
                UIStringInputContent c = (UIStringInputContent)filterContent;
                c.Value = "";
                // Listeners are told about the reset so the displayed text follows.
                c.FireChanged();
            }
        }
        /// <summary>
        /// Is single filter?
        /// </summary>
        public override bool IsSingleFilter
        {
            get
            {
                return isSingleFilter;
            }
        }
        /// <summary>
        /// Check if the filter is enabled.
        /// </summary>
        /// <param name="filterContent">Filter content.</param>
        public override bool IsEnabled(UIInputContent filterContent)
        {
            // The filter counts as enabled as soon as any search text is entered, even a single
            // space.
            return filterContent is UIStringInputContent && ((UIStringInputContent)filterContent).Value != "";
        }
        /// <summary>
        /// Disables the filter if enabled.
        /// </summary>
        /// <param name="filterContent">Filter content.</param>
        public override void DisableFilter(UIInputContent filterContent)
        {
            // Disabling clears the search text, which also switches IsEnabled off.
            if(filterContent is UIStringInputContent)
            {
                UIStringInputContent c = (UIStringInputContent)filterContent;
                c.Value = "";
                c.FireChanged();
            }
        }
        /// <summary>
        /// Enables the filter if disabled.
        /// </summary>
        /// <param name="filterContent">Filter content.</param>
        public override void EnableFilter(UIInputContent filterContent)
        {

        }
        /// <summary>
        /// Check if the input is displayed.
        /// </summary>
        /// <param name="call">The call of the calling component to use for variable content retrieval.</param>
        /// <param name="inputContent">The input to check.</param>
        /// <param name="filterContent">The filter content to check with.</param>
        public override bool IsInputDisplayed(IDataCall call, UIInputContent inputContent, UIInputContent filterContent)
        {
            // Only string filter content is used; any other content leaves every input displayed.
            if(filterContent is UIStringInputContent)
            {
                UIStringInputContent c = (UIStringInputContent)filterContent;
                // With ignoreCase both texts are lowercased with invariant culture before the
                // check. An input without main content is compared as "".
                if(ignoreCase)
                    return ValueHelper.CheckValue(UIText.IsNullOrEmpty(inputContent.mainContent) ? "" : inputContent.mainContent.text.ToLowerInvariant(), c.Value.ToLowerInvariant(), check);
                else
                    return ValueHelper.CheckValue(UIText.IsNullOrEmpty(inputContent.mainContent) ? "" : inputContent.mainContent.text, c.Value, check);
            }
            // A filter content that isn't a string input never hides an input.
            return true;
        }
        #endregion
    }
}
