/*
 * Component-wise maximum operator: each axis keeps the larger of the two, e.g. (1,5,2) and (3,0,2)
 * give (3,5,2), which need not equal either input.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Max", "A new vector created of the largest values of the current value and the value.")]
    public class MaxVector3Operator : BaseVector3Operator
    {
        public override string ToString()
        {
            return "Max";
		}

		public override Vector3 Use(Vector3 currentValue, Vector3 value)
		{
			return Vector3.Max(currentValue, value);
		}

		public override void Use(ref Vector3 currentValue, Vector3 value)
		{
			currentValue = Vector3.Max(currentValue, value);
		}
	}
}
