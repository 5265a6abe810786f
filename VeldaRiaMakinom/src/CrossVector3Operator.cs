/*
 * Cross product operator with the current value on the left, so order matters:
 * Cross((1,0,0),(0,1,0)) gives (0,0,1), and swapping the operands gives (0,0,-1).
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Cross", "The cross product of the current value (left hand side) and the value (right hand side).")]
    public class CrossVector3Operator : BaseVector3Operator
    {
        public override string ToString()
        {
            return "Cross";
		}

		public override Vector3 Use(Vector3 currentValue, Vector3 value)
		{
			return Vector3.Cross(currentValue, value);
		}

		public override void Use(ref Vector3 currentValue, Vector3 value)
		{
			currentValue = Vector3.Cross(currentValue, value);
		}
	}
}
