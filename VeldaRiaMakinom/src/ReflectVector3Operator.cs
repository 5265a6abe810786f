/*
 * Reflection operator computing current - 2·dot(current, value)·value, so value should be a unit
 * normal; e.g. (1,-1,0) with (0,1,0) gives (1,1,0).
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Reflect", "Reflects the current value using the value as 'inNormal.")]
    public class ReflectVector3Operator : BaseVector3Operator
    {
        public override string ToString()
        {
            return "Reflect";
		}

		public override Vector3 Use(Vector3 currentValue, Vector3 value)
		{
			return Vector3.Reflect(currentValue, value);
		}

		public override void Use(ref Vector3 currentValue, Vector3 value)
		{
			currentValue = Vector3.Reflect(currentValue, value);
		}
	}
}
