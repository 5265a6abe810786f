/*
 * Remainder operator for ints and floats; the result takes the sign of the current value, e.g. -7
 * % 3 is -1. An int value of 0 throws DivideByZeroException, while a float value of 0 yields NaN.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Modulo (%)", "Uses a modulo operation (the rest of a division), current value  % the value.")]
    public class ModuloFloatOperator : BaseFloatOperator
    {
        public override string ToString()
        {
            return "Modulo";
		}

		public override int Use(int currentValue, int value)
		{
			return currentValue % value;
		}
		public override float Use(float currentValue, float value)
		{
			return currentValue % value;
		}

		public override void Use(ref int currentValue, int value)
		{
			currentValue = currentValue % value;
		}
		public override void Use(ref float currentValue, float value)
		{
			currentValue = currentValue % value;
		}
	}
}
