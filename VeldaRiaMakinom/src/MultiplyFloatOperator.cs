/*
 * Multiplication operator for ints and floats, returning or writing back in place. Int products
 * wrap on overflow in the default unchecked context, e.g. int.MaxValue * 2 gives -2.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Multiply", "Multiplies the current value with the value.")]
    public class MultiplyFloatOperator : BaseFloatOperator
    {
        public override string ToString()
        {
            return "Multiply";
		}

		public override int Use(int currentValue, int value)
		{
			return currentValue * value;
		}
		public override float Use(float currentValue, float value)
		{
			return currentValue * value;
		}

		public override void Use(ref int currentValue, int value)
		{
			currentValue = currentValue * value;
		}
		public override void Use(ref float currentValue, float value)
		{
			currentValue = currentValue * value;
		}
	}
}
