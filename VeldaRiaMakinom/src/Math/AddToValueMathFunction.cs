/*
 * Math step that adds the configurable value field to its input. With the default 1, an input of 4
 * yields 5 and ToString gives "+1".
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    [EditorSettingInfo("Add To Value", "Adds a defined value to the value.")]
    public class AddToValueMathFunction : BaseMathFunction
    {
        [EditorHelp("Value", "Define the value that will be added.")]
        public float value = 1f;

        public AddToValueMathFunction(){}

        public AddToValueMathFunction(float value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return "+" + value;
        }

        public override float Use(float value)
        {
            // this.value is the configured field, and the bare value is the parameter that shadows
            // it.
            return value + this.value;
        }
    }
}
