/*
 * Replace-first string operator; the search and substitution are done by TextHelper.ReplaceFirst,
 * with value as the text to find and value2 as its replacement.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Replace First", "Replaces the first occurance of the text in the current value with another text.")]
    public class ReplaceFirstStringOperator : BaseStringOperator
    {
        public override string ToString()
        {
            return "Replace First";
		}

		/// <summary>
		/// True because this operator reads value2 as the replacement.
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
			return TextHelper.ReplaceFirst(currentValue, value, value2);
		}
		public override void Use(ref string currentValue, string value, string value2)
		{
			currentValue = TextHelper.ReplaceFirst(currentValue, value, value2);
		}
	}
}
