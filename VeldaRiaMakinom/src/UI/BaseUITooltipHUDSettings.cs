using System;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The base HUD tooltip settings.
    /// </summary>
    public class BaseUITooltipHUDSettings : BaseTypeData
    {
        #region Methods
        /// <summary>
        /// Create an instance based on this definition.
        /// </summary>
        /// <returns>The instance.</returns>
        /// <param name="settings">Settings.</param>
        /// <param name="typeSettings">Type settings.</param>
        public virtual HUDInstance CreateInstance(HUDSetting settings, TooltipHUDSetting typeSettings)
        {
            // A TooltipHUDInstance is created with the HUD settings and this tooltip definition.
            return new TooltipHUDInstance(settings, typeSettings);
        }
        /// <summary>
        /// Create a UI based on this definition.
        /// </summary>
        /// <returns>The UI.</returns>
        /// <param name="settings">Settings.</param>
        public virtual IHUD CreateHUD(HUDSetting settings)
        {
            // The base settings create no UI and return null.
            return null;
        }
        /// <summary>
        /// Create a HUD based on this definition.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="parent">Parent.</param>
        public virtual object CreateHUD(object parent)
        {
            // The parent-based creation returns null in the base settings.
            return null;
        }
        #endregion
    }
}
