/*
 * Math step that converts a single value from linear to gamma color space with
 * Mathf.LinearToGammaSpace. 0 and 1 map to themselves, and values in between grow.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Linear To Gamma Space", "Converts the value from linear to gamma color space.")]
    public class LinearToGammaSpaceMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "LinearToGammaSpace";
        }

        public override float Use(float value)
        {
            return Mathf.LinearToGammaSpace(value);
        }
    }
}
