/*
 * Shifts the current value left by the given number of bits; the float overloads truncate both
 * operands to int first.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Left Shift (<<)", "Left shifts the current value by the value number of bits (currentValue << value).", listName = "Bit/Left Shift (<<)")]
    public class LeftShiftFloatOperator : BaseFloatOperator
    {
        public LeftShiftFloatOperator()
        {
        }

        public override string ToString()
        {
            return "<<";
        }

        public override int Use(int currentValue, int value)
        {
            // C# uses only the low five bits of an int shift count, so 1 << 33 gives 2, not 0.
            return currentValue << value;
        }

        public override float Use(float currentValue, float value)
        {
            // E.g. 3.7f and 1.2f become 3 << 1 = 6, which is returned as 6f.
            return (int)currentValue << (int)value;
        }

        public override void Use(ref int currentValue, int value)
        {
            currentValue = currentValue << value;
        }

        public override void Use(ref float currentValue, float value)
        {
            currentValue = (int)currentValue << (int)value;
        }
    }
}
