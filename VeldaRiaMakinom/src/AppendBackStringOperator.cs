/*
 * String operator that concatenates the value after the current text, e.g. "Hi" and "!" give
 * "Hi!"; value2 is ignored and Has2ndValue keeps its base false.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Append Back", "Adds the text at the end of the current value.")]
    public class AppendBackStringOperator : BaseStringOperator
    {
        public override string ToString()
        {
            return "Append Back";
		}

		public override string Use(string currentValue, string value, string value2)
		{
			return currentValue + value;
		}
		public override void Use(ref string currentValue, string value, string value2)
		{
			currentValue = currentValue + value;
		}
	}
}
