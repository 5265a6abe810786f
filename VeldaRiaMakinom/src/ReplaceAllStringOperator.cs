/*
 * Replace-all string operator using string.Replace: every occurrence of value becomes value2, e.g.
 * "a-b-c" with "-" and "+" gives "a+b+c".
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Replace All", "Replaces all occurances of the text in the current value with another text.")]
    public class ReplaceAllStringOperator : BaseStringOperator
    {
        public override string ToString()
        {
            return "Replace All";
		}

		/// <summary>
		/// True so callers supply value2 as the replacement text.
		/// </summary>
		public override bool Has2ndValue
		{
			get
			{
				return true;
			}
		}

		public override string Use(string currentValue, string value, string value2)
		{
			return currentValue.Replace(value, value2);
		}
		public override void Use(ref string currentValue, string value, string value2)
		{
			currentValue = currentValue.Replace(value, value2);
		}
	}
}
