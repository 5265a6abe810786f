/*
 * Replaces the current value with the bitwise complement of the given value; every overload
 * ignores currentValue.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Bitwise Complement (~)", "Sets the current value to a bitwise complement (reversing each bit) of the value.", listName = "Bit/Bitwise Complement (~)")]
    public class BitwiseComplementFloatOperator : BaseFloatOperator
    {
        public BitwiseComplementFloatOperator()
        {
        }

        public override string ToString()
        {
            return "BitCompl";
        }

        public override int Use(int currentValue, int value)
        {
            // E.g. value 5 gives ~5 = -6, whatever currentValue is.
            return ~value;
        }

        public override float Use(float currentValue, float value)
        {
            // The float is truncated to int first, so 2.9f becomes 2, and ~2 = -3 is returned as
            // -3f.
            return ~(int)value;
        }

        public override void Use(ref int currentValue, int value)
        {
            currentValue = ~value;
        }

        public override void Use(ref float currentValue, float value)
        {
            currentValue = ~(int)value;
        }
    }
}
