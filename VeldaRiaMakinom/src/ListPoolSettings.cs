/*
 * Holds the size and trimming options for list pools and builds a typed ListPool from them.
 */
using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Pool settings for lists.
    /// </summary>
    [Serializable]
    public class ListPoolSettings : BaseData
    {
        /// <summary>
        /// Limited to 0 or more in the editor. The trim options are shown only when it isn't 0.
        /// </summary>
        [EditorHelp("List Pool Size", "Define the maximum number of lists that can be pooled.\n" +
            "Set to 0 to disable pooling.", "")]
        [EditorLimit(0.0f)]
        public int poolSize = 30;
        [EditorCondition("poolSize", 0)]
        [EditorElseCondition]
        [EditorHelp("Trim Excess", "Sets the capacity of pooled lists if they exceed a defined number.\n" +
            "It's recomended to only use this option if you have issues with too much memory being allocated.", "")]
        public bool trimExcess = false;
        [EditorCondition("trimExcess", true)]
        [EditorEndCondition(2)]
        [EditorLimit(1.0f)]
        [EditorHelp("Trim Capacity Threshold", "Define the capacity that will cause using 'Trim Excess'.\n" +
            "It's recommended to use a high capacity threshold, since doing this on every pooled list will result in performance losses.", "")]
        public int trimExcessSize = 250;

        public ListPoolSettings() { }

        /// <summary>
        /// Passes trimExcessSize as the threshold only when trimExcess is on, and -1 otherwise. For
        /// example, the defaults give new ListPool&lt;T&gt;(30, -1).
        /// </summary>
        public ListPool<T> CreatePool<T>()
        {
            return new ListPool<T>(poolSize, trimExcess ? trimExcessSize : -1);
        }
    }
}
