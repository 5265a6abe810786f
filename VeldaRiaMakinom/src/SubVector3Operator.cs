/*
 * Component-wise subtraction with the current value on the left, e.g. (5,5,5) minus (1,2,3) gives
 * (4,3,2); order matters.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Sub", "Subtracts the value from the current value.")]
    public class SubVector3Operator : BaseVector3Operator
    {
        public override string ToString()
        {
            return "Sub";
		}

		public override Vector3 Use(Vector3 currentValue, Vector3 value)
		{
			return currentValue - value;
		}

		public override void Use(ref Vector3 currentValue, Vector3 value)
		{
			currentValue = currentValue - value;
		}
	}
}
