/*
 * String operator that puts the value before the current text, e.g. current "World" with value
 * "Hello " gives "Hello World"; value2 is ignored, and a null operand concatenates as empty.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Append Front", "Adds the text in front of the current value.")]
    public class AppendFrontStringOperator : BaseStringOperator
    {
        public override string ToString()
        {
            return "Append Front";
		}

		public override string Use(string currentValue, string value, string value2)
		{
			return value + currentValue;
		}
		public override void Use(ref string currentValue, string value, string value2)
		{
			currentValue = value + currentValue;
		}
	}
}
