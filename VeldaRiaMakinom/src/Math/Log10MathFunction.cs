/*
 * Math step that returns the base-10 logarithm through Mathf.Log10, so 100 gives 2, 0 gives
 * negative infinity and negatives give NaN.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Log 10", "The base 10 logarithm of a the value.")]
    public class Log10MathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Log10";
        }

        public override float Use(float value)
        {
            return Mathf.Log10(value);
        }
    }
}
