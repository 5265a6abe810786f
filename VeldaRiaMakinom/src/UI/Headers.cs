using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Headers to add to the UI choice/UI Box page.
    /// Header text(s) will be displayed at the top of each layout displaying a UI choice.
    /// The UI box must have header content groups defined in its layouts.
    /// </summary>
    public class Headers : BaseData
    {
        /// <summary>
		/// Use headers so the texts of this content will be displayed in the header content groups for each layout displaying a UI choice.
		/// </summary>
		[EditorHelp("Use Headers", "Display headers for the choices.\nThe used UI box must have header content set up.")]
        public bool useHeaders = false;
        /// <summary>
        /// The content that has the text(s) to display as header.
        /// </summary>
        [EditorCondition("useHeaders", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("Header")]
        public Content content;

        /// <summary>
        /// Gets the static content for headers.
        /// </summary>
        /// <returns>The static content for headers.</returns>
        public UIContent GetContent()
        {
            // Returns null when headers are off or content is unset; callers treat null as showing
            // no header.
            if (useHeaders && content != null)
            {
                return content.GetContent();
            }
            return null;
        }

        /// <summary>
        /// Updates and gets the content with schematic-related keyword replacement.
        /// </summary>
        /// <param name="schematic">The schematic that is using the content.</param>
        /// <param name="index">The current command/line index to use in the recent schematic.</param>
        /// <param name="handler">A variable handler if called on variable change.</param>
        /// <returns>The content with replaced keywords.</returns>
        public UIContent GetContent(Schematic schematic, int index, VariableHandler handler)
        {
            // Same null rule as the overload without parameters, but the text is built with
            // schematic-specific keyword replacement.
            if (useHeaders && content != null)
            {
                return content.GetContent(schematic, index, handler);
            }
            return null;
        }
    }
}
