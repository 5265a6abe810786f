/*
 * Division operator: divides the current value by the given value and either returns the quotient
 * or writes it back through ref.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Divide", "Divides the current value by the value.")]
    public class DivideFloatOperator : BaseFloatOperator
    {
        public DivideFloatOperator()
        {
        }

        public override string ToString()
        {
            return "Divide";
        }

        public override int Use(int currentValue, int value)
        {
            // Int division truncates toward zero (7 / 2 = 3, -7 / 2 = -3), and a value of 0 throws
            // DivideByZeroException. The float overloads return infinity or NaN instead.
            return currentValue / value;
        }

        public override float Use(float currentValue, float value)
        {
            return currentValue / value;
        }

        public override void Use(ref int currentValue, int value)
        {
            currentValue = currentValue / value;
        }

        public override void Use(ref float currentValue, float value)
        {
            currentValue = currentValue / value;
        }
    }
}
