/*
 * Subtraction operator for ints and floats with the current value on the left, e.g. 10 and 3 give
 * 7; int results wrap on overflow in the default unchecked context.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Sub", "Subtract the value from the current value.")]
    public class SubFloatOperator : BaseFloatOperator
    {
        public override string ToString()
        {
            return "Sub";
		}

		public override int Use(int currentValue, int value)
		{
			return currentValue - value;
		}
		public override float Use(float currentValue, float value)
		{
			return currentValue - value;
		}

		public override void Use(ref int currentValue, int value)
		{
			currentValue = currentValue - value;
		}
		public override void Use(ref float currentValue, float value)
		{
			currentValue = currentValue - value;
		}
	}
}
