using System;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The base HUD navigation settings.
    /// </summary>
    public class BaseUINavigationBarHUDSettings : BaseTypeData
    {
        #region Methods
        /// <summary>
        /// Create an instance based on this definition.
        /// </summary>
        /// <returns>The instance.</returns>
        /// <param name="settings">Settings.</param>
        /// <param name="typeSettings">Type settings.</param>
        public virtual HUDInstance CreateInstance(HUDSetting settings, NavigationBarHUDSetting typeSettings)
        {
            // The base settings always create a NavigationBarHUDInstance with the given
            // definition.
            return new NavigationBarHUDInstance(settings, typeSettings);
        }
        /// <summary>
        /// Create a UI based on this definition.
        /// </summary>
        /// <returns>The UI.</returns>
        /// <param name="settings">Settings.</param>
        public virtual IHUD CreateHUD(HUDSetting settings)
        {
            // The base settings create no UI; callers must allow for null.
            return null;
        }
        /// <summary>
        /// Create a HUD based on this definition.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="parent">Parent.</param>
        public virtual object CreateHUD(object parent)
        {
            // No HUD is created under the parent here, so null is returned.
            return null;
        }
        #endregion
    }
}
