/*
 * Math step that returns Mathf.Cos of the input taken as radians, so 0 gives 1 and π gives -1.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Cos", "The cosine of the value in radians.")]
    public class CosMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Cos";
        }

        public override float Use(float value)
        {
            return Mathf.Cos(value);
        }
    }
}
