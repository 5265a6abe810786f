using System;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The base HUD information settings.
    /// </summary>
    public class BaseUIInformationHUDSettings : BaseTypeData
    {
        #region Methods
        /// <summary>
        /// Create an instance based on this definition.
        /// </summary>
        /// <returns>The instance.</returns>
        /// <param name="settings">Settings.</param>
        /// <param name="typeSettings">Type settings.</param>
        public virtual HUDInstance CreateInstance(HUDSetting settings, InformationHUDSetting typeSettings)
        {
            // The base settings always create an InformationHUDInstance with the given definition.
            return new InformationHUDInstance(settings, typeSettings);
        }
        /// <summary>
        /// Create a UI based on this definition.
        /// </summary>
        /// <returns>The UI.</returns>
        /// <param name="settings">Settings.</param>
        public virtual IHUD CreateHUD(HUDSetting settings)
        {
            // Null means no UI is created by the base settings.
            return null;
        }
        /// <summary>
        /// Create a HUD based on this definition.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="parent">Parent.</param>
        public virtual object CreateHUD(object parent)
        {
            // The base settings create nothing under a parent and return null.
            return null;
        }
        #endregion
    }
}
