using System;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Defines a float value input with additional content and a description.</para>
    /// <para>The inputs value is controlled only by it's code calling ResetValue and by the setting object (e.g. decrease/increase changing the values).</para>
    /// </summary>
    public class UIFloatInputContent : UIInputContent
    {
        /// <summary>
        /// <para>A float content's value.</para>
        /// </summary>
        protected float value = 0;

        /// <summary>
        /// <para>A float input's initial value.</para>
        /// </summary>
        protected float initialValue = 0;

        /// <summary>
        /// <para>A float input's minimum value.</para>
        /// </summary>
        protected float minimumValue = 0;

        /// <summary>
        /// <para>A float input's real minimum value.</para>
        /// <para>Values lower than the minimum value can be used by other elements.</para>
        /// </summary>
        protected float realMinimumValue = 0;

        /// <summary>
        /// <para>A float input's maximum value.</para>
        /// </summary>
        protected float maximumValue = 0;

        /// <summary>
        /// <para>A float input's real maximum value.</para>
        /// <para>Values higher than the maximum value can be used by other elements.</para>
        /// </summary>
        protected float realMaximumValue = 0;

        /// <summary>
        /// <para>A float input's value change when moving horizontal.</para>
        /// </summary>
        protected float changeHorizontal = 1f;

        /// <summary>
        /// <para>Move horizontal, last value -> first value and first value -> last value.</para>
        /// </summary>
        protected bool loopHorizontal = false;

        /// <summary>
        /// <para>A float input's value change when moving vertical.</para>
        /// </summary>
        protected float changeVertical = 0f;

        /// <summary>
        /// <para>Move vertical, last value -> first value and first value -> last value.</para>
        /// </summary>
        protected bool loopVertical = false;

        /// <summary>
        /// <para>String formatting preset for the float value.</para>
        /// <para>"0.0" is the standard format.</para>
        /// </summary>
        protected string formatting = "0.0";

        public UIFloatInputContent()
        {
        }

        /// <summary>
        /// All limits stay 0 here. Until InitValue or the limit setters run, any later Value
        /// assignment is clamped to 0. The constructed value itself is stored unclamped.
        /// </summary>
        public UIFloatInputContent(float value, UIText mainContent, UIText description)
        {
            this.value = value;
            this.initialValue = value;
            this.mainContent = mainContent;
            this.description = description;
        }

        /// <summary>
        /// <para>Gives the inputted values.</para>
        /// </summary>
        public virtual void InitValue(float value, float minimumValue, float maximumValue, float change)
        {
            // The limits are set before Value so the clamp uses the new real limits. The initial
            // value is stored unclamped. For example, value 15 with limits 0..10 gives Value 10
            // but InitialValue 15.
            this.initialValue = value;
            this.minimumValue = minimumValue;
            this.realMinimumValue = minimumValue;
            this.maximumValue = maximumValue;
            this.realMaximumValue = maximumValue;
            this.changeHorizontal = change;

            // Must stay after the limit assignments. If it moved up, the clamp would use the old
            // limits (0..0 on a new object).
            Value = value;
        }
        /// <summary>
        /// <para>Gives the inputted values.</para>
        /// </summary>
        public virtual void InitValue(float value, float minimumValue, float realMinimumValue, float maximumValue, float realMaximumValue, float change)
        {
            // The clamp uses only the real limits. With minimum 0 and real minimum -5, a value of
            // -3 is kept. Minimum and maximum are stored only for other elements.
            this.initialValue = value;
            this.minimumValue = minimumValue;
            this.realMinimumValue = realMinimumValue;
            this.maximumValue = maximumValue;
            this.realMaximumValue = realMaximumValue;
            this.changeHorizontal = change;

            Value = value;
        }

        public virtual float Value
        {
            get
            {
                return value;
            }
            // Clamps to the real limits, not to minimum and maximum. The lower bound is checked
            // first. If the real minimum is above the real maximum, for example 5 and 2, a value
            // of 3 becomes 5. NaN fails both comparisons and is stored as is.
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

        public virtual float InitialValue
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

        public virtual float MinimumValue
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

        public virtual float RealMinimumValue
        {
            get
            {
                return realMinimumValue;
            }
            // Changing a limit does not clamp the current value again. That only happens on the
            // next Value assignment.
            set
            {
                realMinimumValue = value;
            }
        }

        public virtual float MaximumValue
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

        public virtual float RealMaximumValue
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

        public virtual float ChangeHorizontal
        {
            get
            {
                return changeHorizontal;
            }
            // Also set by InitValue's change parameter. The vertical change keeps its default of 0
            // unless it is set here.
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

        public virtual float ChangeVertical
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

        public virtual string Formatting
        {
            get
            {
                return formatting;
            }
            set
            {
                formatting = value;
            }
        }

        /// <summary>
        /// Writes the field directly and skips the clamp. An initial value outside the real limits,
        /// as in the InitValue example, comes back unclamped.
        /// </summary>
        public override void ResetValue()
        {
            value = initialValue;
        }
    }
}
