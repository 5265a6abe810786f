using System.Collections.Generic; // List
using UnityEngine; // Time, Object, Color, Sprite
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// A content component. Value Bar component.
    /// Uses a HUDValueBarComponents and a HUDValueBarSettings.
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/Bar/HUD Value Bar Content")]
    public class HUDValueBarContentComponent : BaseHUDValueBarContentComponent<HUDValueBarSettings>
    {
        /// <summary>
        /// Update component.
        /// </summary>
        protected override void Update()
        {
            // When the values need per-frame refresh, UpdateContent runs every frame in place of
            // the base update.
            if (settings.values.settings.IsUpdate)
            {
                UpdateContent();
            }
            else
            {
                base.Update();
            }
        }
    }
}
