using UnityEngine; // MonoBehaviour
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// Defines the base for a value bar in UnityUI.
    /// </summary>
    public abstract class HUDValueBarComponent : MonoBehaviour, UI.IHUDValueBar
    {
        /// <summary>
        /// The source data changed.
        /// </summary>
        public virtual void SourceChanged() { }

        /// <summary>
        /// Update values.
        /// </summary>
        /// <param name="call">The data call.</param>
        /// <param name="value">Value to display.</param>
        /// <param name="displayValue">Display value.</param>
        /// <param name="minValue">Minimum value to display.</param>
        /// <param name="maxValue">Maximum value to display.</param>
        public virtual void UpdateContent(DataCall call, float value, float displayValue, float minValue, float maxValue) { }
    }
}
