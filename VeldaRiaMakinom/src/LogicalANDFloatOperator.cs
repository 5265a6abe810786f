/*
 * Bitwise AND of the current value and the given value. The float overloads truncate both to int
 * first and return the int result as a float.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Logical AND (&)", "Computes a bitwise logical AND of the current value and the value (currentValue & value).", listName = "Bit/Logical AND (&)")]
    public class LogicalANDFloatOperator : BaseFloatOperator
    {
        public LogicalANDFloatOperator()
        {
        }

        public override string ToString()
        {
            return "AND";
        }

        public override int Use(int currentValue, int value)
        {
            // E.g. 6 & 3 = 2 (110 & 011 = 010).
            return currentValue & value;
        }

        public override float Use(float currentValue, float value)
        {
            // 5.9f and 3f become 5 & 3 = 1, so any fractions are lost.
            return (int)currentValue & (int)value;
        }

        public override void Use(ref int currentValue, int value)
        {
            currentValue = currentValue & value;
        }

        public override void Use(ref float currentValue, float value)
        {
            currentValue = (int)currentValue & (int)value;
        }
    }
}
