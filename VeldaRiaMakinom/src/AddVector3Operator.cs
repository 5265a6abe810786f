/*
 * Component-wise vector addition operator; the returning Use leaves its input untouched while the
 * ref overload writes the sum back into the caller's variable.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Add", "Adds the value to the current value.")]
    public class AddVector3Operator : BaseVector3Operator
    {
        public override string ToString()
        {
            return "Add";
		}

		public override Vector3 Use(Vector3 currentValue, Vector3 value)
		{
			return currentValue + value;
		}

		public override void Use(ref Vector3 currentValue, Vector3 value)
		{
			currentValue = currentValue + value;
		}
	}
}
