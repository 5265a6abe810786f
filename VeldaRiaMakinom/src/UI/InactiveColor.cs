using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Inactive color.
    /// </summary>
    public class InactiveColor : BaseData
    {
        #region Variables
        /// <summary>
        /// Set Color
        /// </summary>
        [EditorHelp("Set Color", "Set the tinting color.", "")]
        public bool setColor = false;
        /// <summary>
        /// Color
        /// </summary>
        [EditorHelp("Color", "Select the tinting color.", "")]
        [EditorCondition("setColor", true)]
        [EditorEndCondition]
        public Color color = Color.grey;
        #endregion
    }
}
