/*
 * Math step that flips the sign of its input, so 3 becomes -3 and -1 becomes 1.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Negate", "The negated value (e.g. -1 will become 1, 1 will become -1).")]
    public class NegateMathFunction : BaseMathFunction
    {
        public override string ToString()
        {
            return "Negate";
        }

        public override float Use(float value)
        {
            return -value;
        }
    }
}
