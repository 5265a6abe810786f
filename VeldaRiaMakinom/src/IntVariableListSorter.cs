using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Sorts the values of a int variable list, ascending or, inverted, descending.
	/// </summary>
	public class IntVariableListSorter : IComparer<int>
	{
		/// <summary>
		/// Invert the comparison (descending order).
		/// </summary>
		private bool invert = false;

		public IntVariableListSorter(bool invert)
		{
			this.invert = invert;
		}

		/// <summary>
		/// CompareTo avoids the overflow that subtracting the values could cause near the int limits.
		/// </summary>
		public int Compare(int x, int y)
		{
			return invert ? y.CompareTo(x) : x.CompareTo(y);
		}
	}
}
