/*
 * Assignment operator for ints and floats: the current value is ignored and replaced by the value,
 * so the result never depends on what was stored before.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Set", "Sets the current value to the value.")]
    public class SetFloatOperator : BaseFloatOperator
    {
        public override string ToString()
        {
            return "Set";
		}

		public override int Use(int currentValue, int value)
		{
			return value;
		}
		public override float Use(float currentValue, float value)
		{
			return value;
		}

		public override void Use(ref int currentValue, int value)
		{
			currentValue = value;
		}
		public override void Use(ref float currentValue, float value)
		{
			currentValue = value;
		}
	}
}
