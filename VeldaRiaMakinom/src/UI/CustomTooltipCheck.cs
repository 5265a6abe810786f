/*
 * Decides whether a tooltip content counts as a custom tooltip. CheckTooltip accepts only
 * CustomTooltipContent, then either any key (when allKeys is set) or one whose Key matches an
 * entry in the key array. The base class compares this result with isValid, so the final check can
 * be inverted.
 */
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Tooltip check type to check for custom tooltips.
    /// </summary>
    [EditorSettingInfo("Custom", "Tooltips from custom tooltips will be displayed.")]
    public class CustomTooltipCheck : BaseTooltipCheck
    {
        #region Variables
        /// <summary>
        /// All Keys
        /// </summary>
        [EditorHelp("All Keys", "All custom tooltip keys will be used.\nIf disabled, only defined keys will be used.", "")]
        public bool allKeys = true;
        /// <summary>
        /// Key
        /// </summary>
        [EditorHelp("Custom Tooltip Key", "Define the custom tooltip key that will be used.", "")]
        [EditorArray("Add Custom Tooltip Key", "Adds a custom tooltip key that will be used.", "", "Remove", "Removes this custom tooltip key.", "", isHorizontal = true)]
        [EditorCondition("allKeys", false)]
        [EditorEndCondition]
        public string[] key = new string[0];
        #endregion
        
        #region Methods
        /// <summary>
        /// Check the tooltip.
        /// </summary>
        /// <param name="content">Content.</param>
        protected override bool CheckTooltip(object content)
        {
            // Any other content type, including null, falls through to false.
            if(content is CustomTooltipContent)
            {
                // With allKeys set, the key array is never consulted.
                if(allKeys)
                    return true;
                CustomTooltipContent c = (CustomTooltipContent)content;
                // Linear scan: with allKeys off and an empty array, nothing passes. With key
                // {"a","b"} and c.Key "b", the second pass returns true.
                for(int i = 0; i < key.Length; i++)
                {
                    // String == compares by value, case-sensitive.
                    if(key[i] == c.Key)
                        return true;
                }
            }
            return false;
        }
        #endregion
    }
}
