/*
 * Bitwise exclusive OR of the current value and the given value. The float overloads truncate both
 * to int first, so the result is always a whole number.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Logical Exclusive OR (^)", "Computes a bitwise logical exclusive OR of the current value and the value (currentValue ^ value).", listName = "Bit/Logical Exclusive OR (^)")]
    public class LogicalExclusiveORFloatOperator : BaseFloatOperator
    {
        public LogicalExclusiveORFloatOperator()
        {
        }

        public override string ToString()
        {
            return "XOR";
        }

        public override int Use(int currentValue, int value)
        {
            // E.g. 6 ^ 3 = 5 (110 ^ 011 = 101); applying the same value twice restores the
            // original.
            return currentValue ^ value;
        }

        public override float Use(float currentValue, float value)
        {
            // E.g. 2.7f and 1f become 2 ^ 1 = 3, which is returned as 3f.
            return (int)currentValue ^ (int)value;
        }

        public override void Use(ref int currentValue, int value)
        {
            currentValue = currentValue ^ value;
        }

        public override void Use(ref float currentValue, float value)
        {
            currentValue = (int)currentValue ^ (int)value;
        }
    }
}
