/*
 * Vector projection operator: the current value is projected onto the line of the value, e.g.
 * (3,4,0) onto (1,0,0) gives (3,0,0); the value's length does not matter.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Project", "Projects the current value using the value as 'onNormal'.")]
    public class ProjectVector3Operator : BaseVector3Operator
    {
        public override string ToString()
        {
            return "Project";
		}

		public override Vector3 Use(Vector3 currentValue, Vector3 value)
		{
			return Vector3.Project(currentValue, value);
		}

		public override void Use(ref Vector3 currentValue, Vector3 value)
		{
			currentValue = Vector3.Project(currentValue, value);
		}
	}
}
