/*
 * Math step that returns Mathf.Asin of the input as an angle in radians, and inputs outside -1 to
 * 1 give NaN.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Asin", "The arc-sine of the value.")]
    public class AsinMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Asin";
        }

        public override float Use(float value)
        {
            return Mathf.Asin(value);
        }
    }
}
