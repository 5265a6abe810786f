/*
 * Math step that returns the natural logarithm through Mathf.Log, so e gives 1, 0 gives negative
 * infinity and negatives give NaN.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Log", "The natural (base e) logarithm of the value.")]
    public class LogMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Log";
        }

        public override float Use(float value)
        {
            return Mathf.Log(value);
        }
    }
}
