namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Defines an integer input with additional content and a description.</para>
    /// <para>The inputs value is controlled only by it's code calling ResetValue and by the setting object (e.g. decrease/increase changing the values).</para>
    /// </summary>
    public class UIIntInputContent : UIInputContent
    {
        /// <summary>
        /// <para>An integer input's current calue.</para>
        /// </summary>
        protected int value = 0;

        /// <summary>
        /// <para>An integer input's initial value.</para>
        /// </summary>
        protected int initialValue = 0;

        /// <summary>
        /// <para>An integer input's minimum value.</para>
        /// </summary>
        protected int minimumValue = 0;

        /// <summary>
        /// <para>An integer input's real minimum value.</para>
        /// <para>Values lower than the minimum value can be used by other elements.</para>
        /// </summary>
        protected int realMinimumValue = 0;

        /// <summary>
        /// <para>An integer input's maximum value.</para>
        /// </summary>
        protected int maximumValue = 0;

        /// <summary>
        /// <para>An integer input's real maximum value.</para>
        /// <para>Values higher than the maximum value can be used by other elements.</para>
        /// </summary>
        protected int realMaximumValue = 0;

        /// <summary>
        /// <para>An integer input's value change when moving horizontal.</para>
        /// </summary>
        protected int changeHorizontal = 1;

        /// <summary>
        /// <para>Move horizontal, last value -> first value and first value -> last value.</para>
        /// </summary>
        protected bool loopHorizontal = false;

        /// <summary>
        /// <para>An integer input's value change when moving vertical.</para>
        /// </summary>
        protected int changeVertical = 0;

        /// <summary>
        /// <para>Move vertical, last value -> first value and first value -> last value.</para>
        /// </summary>
        protected bool loopVertical = false;

        public UIIntInputContent()
        {
        }

        public UIIntInputContent(int value, UIText mainContent, UIText description)
        {
            this.value = value;
            this.initialValue = value;
            this.mainContent = mainContent;
            this.description = description;
        }

        /// <summary>
        /// <para>Gives the initial values.</para>
        /// </summary>
        public virtual void InitValue(int value, int minimumValue, int maximumValue, int changeHorizontal)
        {
            this.initialValue = value;
            this.minimumValue = minimumValue;
            this.realMinimumValue = minimumValue;
            this.maximumValue = maximumValue;
            this.realMaximumValue = maximumValue;
            this.changeHorizontal = changeHorizontal;

            Value = value;
        }
        /// <summary>
        /// <para>Gives the initial values.</para>
        /// </summary>
        public virtual void InitValue(int value, int minimumValue, int realMinimumValue, int maximumValue, int realMaximumValue, int change)
        {
            this.initialValue = value;
            this.minimumValue = minimumValue;
            this.realMinimumValue = realMinimumValue;
            this.maximumValue = maximumValue;
            this.realMaximumValue = realMaximumValue;
            this.changeHorizontal = change;

            Value = value;
        }

        public virtual int Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                if (this.value < realMinimumValue)
                {
                    this.value = realMinimumValue;
                }
                else if (this.value > realMaximumValue)
                {
                    this.value = realMaximumValue;
                }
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

        public virtual int MinimumValue
        {
            get
            {
                return minimumValue;
            }
            set
            {
                minimumValue = value;
            }
        }

        public virtual int RealMinimumValue
        {
            get
            {
                return realMinimumValue;
            }
            set
            {
                realMinimumValue = value;
            }
        }

        public virtual int MaximumValue
        {
            get
            {
                return maximumValue;
            }
            set
            {
                maximumValue = value;
            }
        }

        public virtual int RealMaximumValue
        {
            get
            {
                return realMaximumValue;
            }
            set
            {
                realMaximumValue = value;
            }
        }

        public virtual int ChangeHorizontal
        {
            get
            {
                return changeHorizontal;
            }
            set
            {
                changeHorizontal = value;
            }
        }

        public virtual bool LoopHorizontal
        {
            get
            {
                return loopHorizontal;
            }
            set
            {
                loopHorizontal = value;
            }
        }

        public virtual int ChangeVertical
        {
            get
            {
                return changeVertical;
            }
            set
            {
                changeVertical = value;
            }
        }

        public virtual bool LoopVertical
        {
            get
            {
                return loopVertical;
            }
            set
            {
                loopVertical = value;
            }
        }

        public override void ResetValue()
        {
            value = initialValue;
        }
    }
}
