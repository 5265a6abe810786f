/*
 * Math step that keeps calling ValueHelper.SecureRotation on the input until it lies between 0 and
 * 360 inclusive, then returns it. Values already in that range pass through untouched.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Direction 360", "Translates the value to a direction angle (0-360), e.g. 480 will become 120.")]
    public class Direction360MathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Direction360";
        }

        public override float Use(float value)
        {
            while (value < 0f || value > 360f)
            {
                ValueHelper.SecureRotation(ref value);
            }
            return value;
        }
    }
}
