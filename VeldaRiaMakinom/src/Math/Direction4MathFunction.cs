/*
 * Math step that maps an angle to a four-direction index through ValueHelper.Get4Directional and
 * returns it as a float to fit Use.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Direction 4", "Translates the value to a 4-directional value (0-3, int), e.g. 180 will become 2.")]
    public class Direction4MathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Direction4";
        }

        public override float Use(float value)
        {
            return ValueHelper.Get4Directional(value);
        }
    }
}
