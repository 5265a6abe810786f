namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Defines a string value input with additional content and a description.</para>
    /// <para>The inputs value is controlled only by it's code calling ResetValue and by the setting object (e.g. text changes).</para>
    /// </summary>
    public class UIStringInputContent : UIInputContent
    {
        /// <summary>
        /// <para>A string input's value.</para>
        /// </summary>
        protected string value = "";

        /// <summary>
        /// <para>A string input's initial value.</para>
        /// </summary>
        protected string initialValue = "";

        public UIStringInputContent()
        {
        }

        public UIStringInputContent(string value, UIText mainContent, UIText description)
        {
            this.value = value;
            this.initialValue = value;
            this.mainContent = mainContent;
            this.description = description;
        }

        /// <summary>
        /// <para>Sets the value.</para>
        /// <para>The value is used as current and as initial value.</para>
        /// </summary>
        public virtual void InitValue(string value)
        {
            this.value = value;
            this.initialValue = value;
        }

        public virtual string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        public virtual string InitialValue
        {
            get
            {
                return initialValue;
            }
            set
            {
                this.initialValue = value;
            }
        }

        public override void ResetValue()
        {
            value = initialValue;
        }
    }
}
