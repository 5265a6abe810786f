using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Sorts content by ID.
    /// </summary>
    public class IDSorter : IComparer<int>
    {
        public int Compare(int x, int y)
        {
            // Ascending ID order; CompareTo avoids the overflow that subtracting 'x - y' could
            // cause near the int limits.
            return x.CompareTo(y);
        }
    }
}
