/*
 * Math step that returns the logarithm of the input to base logBase through Mathf.Log. With the
 * default 2, an input of 8 yields 3, and ToString gives "LogBase" without the base.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Log Base", "The logarithm of a the value for a defined base.")]
    public class LogBaseMathFunction : BaseMathFunction
    {
        [EditorHelp("Log Base", "Define the base of the logarithm function.")]
        public float logBase = 2f;

        public override string ToString()
        {
            return "LogBase";
        }

        public override float Use(float value)
        {
            return Mathf.Log(value, logBase);
        }
    }
}
