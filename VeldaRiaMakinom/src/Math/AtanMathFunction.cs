/*
 * Math step that returns Mathf.Atan of the input, an angle in radians between -π/2 and π/2.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Atan", "The arc-tangent of the value.")]
    public class AtanMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Atan";
        }

        public override float Use(float value)
        {
            return Mathf.Atan(value);
        }
    }
}
