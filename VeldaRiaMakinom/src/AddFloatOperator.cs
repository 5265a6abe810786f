/*
 * Addition as one selectable operator, with int and float overloads that either return the sum or
 * write it back through a ref parameter.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Add", "Adds the value to the current value.")]
    public class AddFloatOperator : BaseFloatOperator
    {
        public AddFloatOperator()
        {
        }

        public override string ToString()
        {
            return "Add";
        }

        public override int Use(int currentValue, int value)
        {
            // In an unchecked context an int sum past int.MaxValue wraps around, e.g. int.MaxValue
            // + 1 gives int.MinValue.
            return currentValue + value;
        }

        public override float Use(float currentValue, float value)
        {
            return currentValue + value;
        }

        public override void Use(ref int currentValue, int value)
        {
            currentValue = currentValue + value;
        }

        public override void Use(ref float currentValue, float value)
        {
            currentValue = currentValue + value;
        }
    }
}
