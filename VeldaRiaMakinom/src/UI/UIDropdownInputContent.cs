using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Defines a dropdown input with additional content and a description.</para>
    /// <para>The inputs value is controlled only by it's code calling ResetValue and by the setting object (e.g. changing the values).</para>
    /// </summary>
    public class UIDropdownInputContent : UIInputContent
    {
        /// <summary>
        /// <para>dropdown input's values.</para>
        /// </summary>
        protected int value = 0;

        /// <summary>
        /// <para>dropdown input's initial values.</para>
        /// </summary>
        protected int initialValue = 0;

        /// <summary>
        /// <para>The dropdown's options.</para>
        /// </summary>
        protected List<IContent> options;

        public UIDropdownInputContent()
        {
        }

        /// <summary>
        /// The list is stored by reference, so later changes made by the caller show in
        /// OptionsCount and GetOption.
        /// </summary>
        public UIDropdownInputContent(int value, List<IContent> options, UIText mainContent, UIText description)
        {
            this.value = value;
            this.initialValue = value;
            this.options = options;
            this.mainContent = mainContent;
            this.description = description;
        }

        /// <summary>
        /// <para>Sets the value and options.</para>
        /// <para>The value is used as current and as initial value.</para>
        /// </summary>
        public virtual void InitValue(int value, List<IContent> options)
        {
            this.value = value;
            this.initialValue = value;
            this.options = options;
        }

        public virtual int Value
        {
            get
            {
                return value;
            }
            // The value is not checked against the options, so it can point outside them.
            // GetOption then returns null.
            set
            {
                this.value = value;
            }
        }

        public virtual int InitialValue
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

        public virtual int OptionsCount
        {
            get
            {
                // Null options count as zero options.
                return options != null ? options.Count : 0;
            }
        }

        /// <summary>
        /// Returns null for null options or an index outside 0..OptionsCount-1. For example, index
        /// 3 with 3 options returns null.
        /// </summary>
        public virtual IContent GetOption(int index)
        {
            if(options != null && index >= 0 && index < options.Count)
            {
                return options[index];
            }
            return null;
        }

        /// <summary>
        /// Like the other value inputs, the reset is not checked against the current options.
        /// </summary>
        public override void ResetValue()
        {
            value = initialValue;
        }
    }
}
