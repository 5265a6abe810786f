/*
 * Math step that rounds up with Mathf.Ceil, so 1.2 becomes 2 and -1.5 becomes -1, and the result
 * stays a float.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Ceil", "The smallest integer number greater to or equal to the value.")]
    public class CeilMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Ceil";
        }

        public override float Use(float value)
        {
            return Mathf.Ceil(value);
        }
    }
}
