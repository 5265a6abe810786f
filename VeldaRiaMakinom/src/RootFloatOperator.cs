/*
 * Nth-root operator computed as Mathf.Pow(current, 1/value). Int overloads truncate, so 10 and 2
 * give 3 rather than about 3.16. An int value of 0 makes the exponent infinite, since 1.0f / 0 is
 * a float division and does not throw.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Root", "The nth (value) root of the current value (i.e. current value ^ 1/value).")]
    public class RootFloatOperator : BaseFloatOperator
    {
        public override string ToString()
        {
            return "Root";
		}

		public override int Use(int currentValue, int value)
		{
			return (int)Mathf.Pow(currentValue, 1.0f / value);
		}
		public override float Use(float currentValue, float value)
		{
			return Mathf.Pow(currentValue, 1.0f / value);
		}

		public override void Use(ref int currentValue, int value)
		{
			currentValue = (int)Mathf.Pow(currentValue, 1.0f / value);
		}
		public override void Use(ref float currentValue, float value)
		{
			currentValue = Mathf.Pow(currentValue, 1.0f / value);
		}
	}
}
