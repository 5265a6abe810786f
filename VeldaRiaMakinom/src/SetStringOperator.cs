/*
 * Assignment operator for strings: the result is value as given, including null, and both
 * currentValue and value2 are ignored.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Set", "Uses the text as new value.")]
    public class SetStringOperator : BaseStringOperator
    {
        public override string ToString()
        {
            return "Set";
		}

		public override string Use(string currentValue, string value, string value2)
		{
			return value;
		}
		public override void Use(ref string currentValue, string value, string value2)
		{
			currentValue = value;
		}
	}
}
