/*
 * Math step that returns the absolute value of its input through Mathf.Abs, and ToString returns
 * the fixed label "Absolute".
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Absolute", "The absolute value (e.g. -1 will become 1).")]
    public class AbsoluteMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Absolute";
        }

        public override float Use(float value)
        {
            return Mathf.Abs(value);
        }
    }
}
