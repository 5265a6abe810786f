/*
 * Arithmetic right shift; ints keep their sign, e.g. -8 >> 1 is -4, and only the low five bits of
 * the count are used, so 33 shifts by 1.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Right Shift (>>)", "Right shifts the current value by the value number of bits (currentValue >> value).", listName="Bit/Right Shift (>>)")]
    public class RightShiftFloatOperator : BaseFloatOperator
    {
        public override string ToString()
        {
            return ">>";
		}

		public override int Use(int currentValue, int value)
		{
			return currentValue >> value;
		}
		/// <summary>
		/// Floats are truncated toward zero first, e.g. 9.7 and 1.9 shift as 9 &gt;&gt; 1 = 4.
		/// </summary>
		public override float Use(float currentValue, float value)
		{
			return (int)currentValue >> (int)value;
		}

		public override void Use(ref int currentValue, int value)
		{
			currentValue = currentValue >> value;
		}
		public override void Use(ref float currentValue, float value)
		{
			currentValue = (int)currentValue >> (int)value;
		}
	}
}
