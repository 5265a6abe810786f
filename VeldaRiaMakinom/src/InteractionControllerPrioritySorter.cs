using System;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Sorts interaction controllers by their priority, descending: the controller with the highest
    /// priority is asked first.
    /// </summary>
    public class InteractionControllerPrioritySorter : IComparer<InteractionController>
    {
        public int Compare(InteractionController x, InteractionController y)
        {
            // Null (or destroyed) controllers go to the end of the list.
            if (x == null)
            {
                return y == null ? 0 : 1;
            }
            else if (y == null)
            {
                return -1;
            }
            return y.settings.priority.CompareTo(x.settings.priority);
        }
    }
}
