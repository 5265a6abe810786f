using System.Collections.Generic; // List
using UnityEngine; // RectTransform, Time, Object
using UnityEngine.UI; // Graphic
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// A content component. HUD Icon Bar.
    /// Uses a HUDValueBarComponents.
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/Bar/HUD Icon Bar Content")]
    public class HUDIconBarContentComponent : BaseHUDIconBarContentComponent<HUDValueBarSettings>
    {
        /// <summary>
        /// When the values need per-frame refresh, UpdateContent runs every frame in place of the
        /// base update.
        /// </summary>
        protected override void Update()
        {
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
