/*
 * Sorts items that implement ITypeContent by the ID of their TypeContent, for use as an IComparer
 * in list sorts. Items without type content come after those with one in both directions. The
 * invert flag, set once in the constructor, only reverses the order among items that have type
 * content.
 */
using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Sorts content by ID.
    /// </summary>
    public class TypeContentSorter<T> : IComparer<T> where T : ITypeContent
    {
        /// <summary>
        /// Invert the comparison.
        /// </summary>
        private bool invert = false;

        public TypeContentSorter(bool invert)
        {
            this.invert = invert;
        }

        public int Compare(T x, T y)
        {
            if (invert)
            {
                if (x.TypeContent == null && y.TypeContent == null)
                {
                    // Two items without type content count as equal.
                    return 0;
                }
                else if (x.TypeContent != null && y.TypeContent == null)
                {
                    return -1;
                }
                else if (x.TypeContent == null && y.TypeContent != null)
                {
                    return 1;
                }
                else
                {
                    // Swapping x and y reverses the ID order. For example, IDs 2 and 5 give
                    // 5.CompareTo(2) = 1, so 5 sorts first.
                    return y.TypeContent.ID.CompareTo(x.TypeContent.ID);
                }
            }
            else
            {
                if (x.TypeContent == null && y.TypeContent == null)
                {
                    return 0;
                }
                else if (x.TypeContent != null && y.TypeContent == null)
                {
                    return -1;
                }
                else if (x.TypeContent == null && y.TypeContent != null)
                {
                    return 1;
                }
                else
                {
                    return x.TypeContent.ID.CompareTo(y.TypeContent.ID);
                }
            }
        }
    }
}
