/*
 * Math step that truncates the input to an int and then takes Mathf.NextPowerOfTwo, so 5.7 becomes
 * 5 and then 8, while 8 stays 8.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Next Power Of 2", "The next power of two value.")]
    public class NextPowerOf2MathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "NextPowerOf2";
        }

        public override float Use(float value)
        {
            return Mathf.NextPowerOfTwo((int)value);
        }
    }
}
