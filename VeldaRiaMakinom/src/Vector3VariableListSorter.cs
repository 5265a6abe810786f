using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Sorts the values of a Vector3 variable list by their axes in a defined order (e.g. X, then Y,
	/// then Z) or by their square magnitude, ascending or, inverted, descending.
	/// </summary>
	public class Vector3VariableListSorter : IComparer<Vector3>
	{
		/// <summary>
		/// Invert the comparison (descending order).
		/// </summary>
		private bool invert = false;

		/// <summary>
		/// The order the axes are compared in.
		/// </summary>
		private Vector3ListSortType sortType = Vector3ListSortType.XYZ;

		public Vector3VariableListSorter(bool invert, Vector3ListSortType sortType)
		{
			this.invert = invert;
			this.sortType = sortType;
		}

		/// <summary>
		/// The first axis decides; only equal values on it pass on to the next axis.
		/// </summary>
		public int Compare(Vector3 x, Vector3 y)
		{
			int result = 0;
			if(Vector3ListSortType.SquareMagnitude == this.sortType)
			{
				result = x.sqrMagnitude.CompareTo(y.sqrMagnitude);
			}
			else if(Vector3ListSortType.XYZ == this.sortType)
			{
				result = this.Compare(x.x, y.x, x.y, y.y, x.z, y.z);
			}
			else if(Vector3ListSortType.XZY == this.sortType)
			{
				result = this.Compare(x.x, y.x, x.z, y.z, x.y, y.y);
			}
			else if(Vector3ListSortType.YXZ == this.sortType)
			{
				result = this.Compare(x.y, y.y, x.x, y.x, x.z, y.z);
			}
			else if(Vector3ListSortType.YZX == this.sortType)
			{
				result = this.Compare(x.y, y.y, x.z, y.z, x.x, y.x);
			}
			else if(Vector3ListSortType.ZXY == this.sortType)
			{
				result = this.Compare(x.z, y.z, x.x, y.x, x.y, y.y);
			}
			else if(Vector3ListSortType.ZYX == this.sortType)
			{
				result = this.Compare(x.z, y.z, x.y, y.y, x.x, y.x);
			}
			return this.invert ? -result : result;
		}

		private int Compare(float x1, float y1, float x2, float y2, float x3, float y3)
		{
			int result = x1.CompareTo(y1);
			if(result == 0)
			{
				result = x2.CompareTo(y2);
				if(result == 0)
				{
					result = x3.CompareTo(y3);
				}
			}
			return result;
		}
	}
}
