/*
 * Math step that rounds down with Mathf.Floor, so 1.8 becomes 1 and -1.2 becomes -2, and the
 * result stays a float.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Floor", "The largest integer smaller to or equal to the value.")]
    public class FloorMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Floor";
        }

        public override float Use(float value)
        {
            return Mathf.Floor(value);
        }
    }
}
