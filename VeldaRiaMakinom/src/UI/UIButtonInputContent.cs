namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Defines a button input with additional content and a description.</para>
    /// </summary>
    public class UIButtonInputContent : UIInputContent
    {
        public UIButtonInputContent()
        {
        }

        /// <summary>
        /// Creates a button without a description. Buttons hold no value, so the empty base
        /// ResetValue applies.
        /// </summary>
        public UIButtonInputContent(UIText mainContent) : this(mainContent, null)
        {
        }

        public UIButtonInputContent(UIText mainContent, UIText description)
        {
            this.mainContent = mainContent;
            this.description = description;
        }
    }
}
