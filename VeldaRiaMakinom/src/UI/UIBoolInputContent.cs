namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Defines a bool value input with additional content and a description.</para>
    /// <para>The inputs value is controlled only by it's code calling ResetValue and by the setting object (e.g. toggle changing the values).</para>
    /// </summary>
    public class UIBoolInputContent : UIInputContent
    {
        /// <summary>
        /// <para>A boolean input's values</para>
        /// </summary>
        protected bool value = false;

        /// <summary>
        /// <para>A boolean input's initial value.</para>
        /// </summary>
        protected bool initialValue = false;

        public UIBoolInputContent()
        {
        }

        /// <summary>
        /// Value and initial value start equal, so ResetValue returns to the constructed value.
        /// </summary>
        public UIBoolInputContent(bool value, UIText mainContent, UIText description)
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
        public virtual void InitValue(bool value)
        {
            // InitValue changes both fields, unlike the Value setter, which leaves the initial
            // value alone.
            this.value = value;
            this.initialValue = value;
        }
        
        public virtual bool Value
        {
            get
            {
                return value;
            }
            // The initial value is not changed here, so ResetValue brings back the value from
            // before any toggling.
            set
            {
                this.value = value;
            }
        }

        public virtual bool InitialValue
        {
            get
            {
                return initialValue;
            }
            // Changing the initial value does not change the current value until ResetValue is
            // called.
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
