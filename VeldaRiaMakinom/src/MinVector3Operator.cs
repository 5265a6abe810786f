/*
 * Component-wise minimum operator: each axis keeps the smaller of the two, e.g. (1,5,2) and
 * (3,0,2) give (1,0,2), which need not equal either input.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Min", "A new vector created of the smallest values of the current value and the value.")]
    public class MinVector3Operator : BaseVector3Operator
    {
        public override string ToString()
        {
            return "Min";
		}

		public override Vector3 Use(Vector3 currentValue, Vector3 value)
		{
			return Vector3.Min(currentValue, value);
		}

		public override void Use(ref Vector3 currentValue, Vector3 value)
		{
			currentValue = Vector3.Min(currentValue, value);
		}
	}
}
