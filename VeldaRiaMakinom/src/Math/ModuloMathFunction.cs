/*
 * Math step that returns the C# float remainder of the input divided by divisor, and the result
 * keeps the input's sign. With divisor 3, an input of 7 gives 1 and -7 gives -1, and a divisor of
 * 0 gives NaN.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Modulo (%)", "Uses a modulo operation (the rest of a division), the value % a defined value.")]
    public class ModuloMathFunction : BaseMathFunction
    {
        [EditorHelp("Divisor", "Define the divisor the value will be divided by (the rest is the result).")]
        public float divisor = 2f;

        public override string ToString()
        {
            return "%" + divisor;
        }

        public override float Use(float value)
        {
            return value%divisor;
        }
    }
}
