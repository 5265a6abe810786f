/*
 * Math step that returns Mathf.Acos of the input as an angle in radians, and inputs outside -1 to
 * 1 give NaN.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Acos", "The arc-cosine of the value.")]
    public class AcosMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Acos";
        }

        public override float Use(float value)
        {
            return Mathf.Acos(value);
        }
    }
}
