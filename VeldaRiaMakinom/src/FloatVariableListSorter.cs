using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Sorts the values of a float variable list, ascending or, inverted, descending.
	/// </summary>
	public class FloatVariableListSorter : IComparer<float>
	{
		/// <summary>
		/// Invert the comparison (descending order).
		/// </summary>
		private bool invert = false;

		public FloatVariableListSorter(bool invert)
		{
			this.invert = invert;
		}

		/// <summary>
		/// CompareTo orders NaN before every other value, so the sort stays consistent.
		/// </summary>
		public int Compare(float x, float y)
		{
			return invert ? y.CompareTo(x) : x.CompareTo(y);
		}
	}
}
