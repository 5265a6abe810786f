/*
 * Math step that divides the input by divisor. With the default 2, an input of 5 yields 2.5, and a
 * divisor of 0 gives infinity or NaN under float rules.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Divide", "Divide the value by a defined value.")]
    public class DivideMathFunction : BaseMathFunction
    {
        [EditorHelp("Divisor", "Define the divisor the value will be divided by.")]
        public float divisor = 2f;

        public override string ToString()
        {
            return "/" + divisor;
        }

        public override float Use(float value)
        {
            return value / divisor;
        }
    }
}
