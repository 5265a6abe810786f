/*
 * Math step that maps an angle to an eight-direction index through ValueHelper.Get8Directional and
 * returns it as a float to fit Use.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Direction 8", "Translates the value to an 8-directional value (0-7, int), e.g. 180 will become 4.")]
    public class Direction8MathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Direction8";
        }

        public override float Use(float value)
        {
            return ValueHelper.Get8Directional(value);
        }
    }
}
