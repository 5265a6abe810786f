/*
 * Math step that converts a single value from gamma to linear color space with
 * Mathf.GammaToLinearSpace. 0 and 1 map to themselves, and values in between shrink.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Gamma To Linear Space", "Converts the value from gamma to linear color space.")]
    public class GammaToLinearSpaceMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "GammaToLinearSpace";
        }

        public override float Use(float value)
        {
            return Mathf.GammaToLinearSpace(value);
        }
    }
}
