using UnityEngine;

namespace VeldaRia.Makinom.Components
{
    /*
     * HUD Forward Content Provider component
     *
     * Defines HUD content (which object) and input ID.
     * Use the content and input ID from the parent Content Provider.
    */
    /// <summary>
    /// HUD Forward Content Provider component
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/HUD Forward Content Provider")]
    public class HUDForwardContentProviderComponent : HUDSubContentProviderComponent
    {
        #region Functions

        /// <summary>
        /// Update the content with the parent content provider
        /// </summary>
        public override void UpdateContent()
        {
            // Does nothing without a parent provider.
            if (contentProvider != null)
                Init(contentProvider.User, contentProvider.InputID);
        }
        #endregion
    }
}
