using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Tooltip check type to check for inputs (e.g. button inputs).
    /// </summary>
    [EditorSettingInfo("Inputs", "Tooltips from inputs (e.g. choice buttons) will be displayed.")]
    public class InputsTooltipCheck : BaseTooltipCheck
    {
        #region Methods
        /// <summary>
        /// Check the tooltip.
        /// </summary>
        /// <param name="content">Content.</param>
        protected override bool CheckTooltip(object content)
        {
            // Both plain tooltip content and input tooltip content count as input tooltips.
            return content is TooltipContent || content is InputTooltipContent;
        }
        #endregion
    }
}
