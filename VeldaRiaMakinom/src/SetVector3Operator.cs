/*
 * Assignment operator for vectors: the current value is discarded and the value returned or
 * written back as is.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Set", "Sets the current value to the value.")]
    public class SetVector3Operator : BaseVector3Operator
    {
        public override string ToString()
        {
            return "Set";
		}

		public override Vector3 Use(Vector3 currentValue, Vector3 value)
		{
			return value;
		}

		public override void Use(ref Vector3 currentValue, Vector3 value)
		{
			currentValue = value;
		}
	}
}
