/*
 * Math step that truncates the input to an int and then takes Mathf.ClosestPowerOfTwo, so 5.9
 * becomes 5 and then 4.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Closest Power Of 2", "The closest power of two value.")]
    public class ClosestPowerOf2MathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "ClosestPowerOf2";
        }

        public override float Use(float value)
        {
            return Mathf.ClosestPowerOfTwo((int)value);
        }
    }
}
