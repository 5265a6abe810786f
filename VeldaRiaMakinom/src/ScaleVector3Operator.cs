/*
 * Component-wise multiplication operator, e.g. (1,2,3) scaled by (2,0,1) gives (2,0,3); a zero
 * component in the value zeroes that axis.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Scale", "Multiplies each component of the current value by the same component of the value.")]
    public class ScaleVector3Operator : BaseVector3Operator
    {
        public override string ToString()
        {
            return "Scale";
		}

		public override Vector3 Use(Vector3 currentValue, Vector3 value)
		{
			return Vector3.Scale(currentValue, value);
		}

		public override void Use(ref Vector3 currentValue, Vector3 value)
		{
			currentValue = Vector3.Scale(currentValue, value);
		}
	}
}
