/*
 * Math step that divides the configured value by the input, the reverse of dividing the input.
 * With the default 2, an input of 4 yields 0.5, and ToString gives "2/".
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Divide By Value", "Divide a defined value by the value.")]
    public class DivideByValueMathFunction : BaseMathFunction
    {
        [EditorHelp("Value", "Define the value that will be divided by the value.")]
        public float value = 2f;

        public override string ToString()
        {
            return value + "/";
        }

        public override float Use(float value)
        {
            return this.value / value;
        }
    }
}
