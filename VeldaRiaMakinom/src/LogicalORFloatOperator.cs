/*
 * Bitwise OR of the current value and the given value; the float overloads truncate both to int
 * before combining.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Logical OR (|)", "Computes a bitwise logical OR of the current value and the value (currentValue | value).", listName = "Bit/Logical OR (|)")]
    public class LogicalORFloatOperator : BaseFloatOperator
    {
        public LogicalORFloatOperator()
        {
        }

        public override string ToString()
        {
            return "OR";
        }

        public override int Use(int currentValue, int value)
        {
            // E.g. 6 | 3 = 7 (110 | 011 = 111); bits that are already set stay set.
            return currentValue | value;
        }

        public override float Use(float currentValue, float value)
        {
            // E.g. 4.9f and 1.5f become 4 | 1 = 5, which is returned as 5f.
            return (int)currentValue | (int)value;
        }

        public override void Use(ref int currentValue, int value)
        {
            currentValue = currentValue | value;
        }

        public override void Use(ref float currentValue, float value)
        {
            currentValue = (int)currentValue | (int)value;
        }
    }
}
