/*
 * Exponent operator built on Mathf.Pow; the int overloads compute in float and truncate toward
 * zero, e.g. 2 and 3 give 8, while 2 and -1 give 0.5, which becomes 0. Large int results pass
 * through float precision.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Power Of", "The current value to the power of the value.")]
    public class PowerOfFloatOperator : BaseFloatOperator
    {
        public override string ToString()
        {
            return "Power Of";
		}

		public override int Use(int currentValue, int value)
		{
			return (int)Mathf.Pow(currentValue, value);
		}
		public override float Use(float currentValue, float value)
		{
			return Mathf.Pow(currentValue, value);
		}

		public override void Use(ref int currentValue, int value)
		{
			currentValue = (int)Mathf.Pow(currentValue, value);
		}
		public override void Use(ref float currentValue, float value)
		{
			currentValue = Mathf.Pow(currentValue, value);
		}
	}
}
