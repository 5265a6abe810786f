/*
 * Math step that limits the input to the range 0 to 1 with Mathf.Clamp01, so 1.7 becomes 1 and
 * -0.3 becomes 0.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Clamp 0-1", "Clamps value between 0 and 1.")]
    public class Clamp01MathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Clamp01";
        }

        public override float Use(float value)
        {
            return Mathf.Clamp01(value);
        }
    }
}
