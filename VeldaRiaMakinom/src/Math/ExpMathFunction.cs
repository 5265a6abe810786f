/*
 * Math step that returns e raised to the input through Mathf.Exp, so 0 gives 1 and 1 gives about
 * 2.718.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Exp", "e raised to the value.")]
    public class ExpMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Exp";
        }

        public override float Use(float value)
        {
            return Mathf.Exp(value);
        }
    }
}
