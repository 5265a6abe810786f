using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Sorts the values of a string variable list, ascending or, inverted, descending.
	/// </summary>
	public class StringVariableListSorter : IComparer<string>
	{
		/// <summary>
		/// Invert the comparison (descending order).
		/// </summary>
		private bool invert = false;

		public StringVariableListSorter(bool invert)
		{
			this.invert = invert;
		}

		/// <summary>
		/// Strings are compared ordinal-ignoring-case first, so 'a' and 'A' sit together, then case-sensitive to keep the order stable.
		/// </summary>
		public int Compare(string x, string y)
		{
			int result = string.Compare(x, y, System.StringComparison.OrdinalIgnoreCase);
			if(result == 0)
			{
				result = string.CompareOrdinal(x, y);
			}
			return invert ? -result : result;
		}
	}
}
