/*
 * Math step that multiplies the input by multiplicator. With the default 2, an input of 3.5 yields
 * 7, and ToString shows the factor as "*2".
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Multiply", "Multiply the value by a defined value.")]
    public class MultiplyMathFunction : BaseMathFunction
    {
        [EditorHelp("Multiplicator", "Define the multiplicator the value will be multiplied by.")]
        public float multiplicator = 2f;

        public override string ToString()
        {
            return "*" + multiplicator;
        }

        public override float Use(float value)
        {
            return value * multiplicator;
        }
    }
}
