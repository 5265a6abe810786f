/*
 * Replaces the current value with its logarithm in the given base, computed by
 * Mathf.Log(currentValue, value).
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Log", "The current value is used in a logarithmic calculation with the value as base.")]
    public class LogFloatOperator : BaseFloatOperator
    {
        public LogFloatOperator()
        {
        }

        public override string ToString()
        {
            return "Log";
        }

        public override int Use(int currentValue, int value)
        {
            // The cast truncates, so log base 2 of 10 (about 3.32) gives 3.
            return (int)Mathf.Log(currentValue, value);
        }

        public override float Use(float currentValue, float value)
        {
            // A current value of zero or below, or a base of 1, gives a non-finite result here
            // rather than an exception.
            return Mathf.Log(currentValue, value);
        }

        public override void Use(ref int currentValue, int value)
        {
            currentValue = (int)Mathf.Log(currentValue, value);
        }

        public override void Use(ref float currentValue, float value)
        {
            currentValue = Mathf.Log(currentValue, value);
        }
    }
}
