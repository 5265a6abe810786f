using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Sorts the values of a bool variable list, ascending or, inverted, descending.
	/// </summary>
	public class BoolVariableListSorter : IComparer<bool>
	{
		/// <summary>
		/// Invert the comparison (descending order).
		/// </summary>
		private bool invert = false;

		public BoolVariableListSorter(bool invert)
		{
			this.invert = invert;
		}

		/// <summary>
		/// Ascending puts false before true.
		/// </summary>
		public int Compare(bool x, bool y)
		{
			return invert ? y.CompareTo(x) : x.CompareTo(y);
		}
	}
}
