using System;
using System.Collections.Generic;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Sorts schematics by their priority, descending: the highest priority runs first.
    /// </summary>
    public class MachinePrioritySorter : IComparer<Schematic>
    {
        public int Compare(Schematic x, Schematic y)
        {
            // Null entries go to the end of the list.
            if (x == null)
            {
                return y == null ? 0 : 1;
            }
            else if (y == null)
            {
                return -1;
            }
            return y.Priority.CompareTo(x.Priority);
        }
    }
}
