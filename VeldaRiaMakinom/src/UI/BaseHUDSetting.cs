using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The base definition for a single HUD.
    /// </summary>
    public abstract class BaseHUDSetting : BaseTypeData
    {
        #region Properties
        /// <summary>
        /// Gets a value indicating whether this <see cref="VeldaRia.Makinom.UI.BaseHUDSetting"/> should auto created objects.
        /// </summary>
        /// <value><c>true</c> if use auto create; otherwise, <c>false</c>.</value>
        public virtual bool UseAutoCreate
        {
            get
            {
                // Auto creation is enabled unless a HUD type overrides this.
                return true;
            }
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Create an instance based on this definition.
        /// </summary>
        /// <returns>The instance.</returns>
        /// <param name="settings">Settings.</param>
        public abstract HUDInstance CreateInstance(HUDSetting settings);
        /// <summary>
        /// Create a UI based on this definition.
        /// </summary>
        /// <returns>The UI.</returns>
        /// <param name="settings">Settings.</param>
        public abstract IUIBase CreateHUD(HUDSetting settings);
        /// <summary>
        /// Create a HUD based on this definition.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="parent">Parent.</param>
        public abstract object CreateHUD(object parent);
        #endregion
    }
}
