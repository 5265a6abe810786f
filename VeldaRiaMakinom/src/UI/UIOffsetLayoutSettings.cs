/*
 * Settings for the offset layout. Create builds a UIOffsetLayout that keeps a reference to these
 * settings.
 */
namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("Offset", "Arranges content by adding an offset between each added content's position.")]
    public class UIOffsetLayoutSettings : UIBaseLayoutSettings
    {
        [EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.", "")]
        [EditorFoldout("Offset Layout Settings", "Define how the offset layout is arranged.", "")]
        public UnityEngine.TextAnchor anchor = 0;

        [EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).", "")]
        public UnityEngine.Vector4 padding = UnityEngine.Vector4.zero;

        /// <summary>
        /// Added once per step of the chain, on top of the relativeTo corner of the previous item.
        /// </summary>
        [EditorHelp("Offset", "The offset between added content.", "")]
        public UnityEngine.Vector2 offset = UnityEngine.Vector2.zero;

        /// <summary>
        /// Picks which part of the previous item's size is added to each step.
        /// </summary>
        [EditorHelp("Relative To", "Select the corner of the previous content the next content's position will be relative to.", "")]
        public UnityEngine.TextAnchor relativeTo = 0;

        /// <summary>
        /// Reverses the placement order, while the extent used for anchoring still comes from
        /// forward order.
        /// </summary>
        [EditorHelp("Invert", "The content will be reversed.", "")]
        [EditorEndFoldout]
        public bool invert = false;

        //-----

        public override UIBaseLayout Create(UnityEngine.Rect bounds)
        {
            return new UIOffsetLayout(this, bounds);
        }
    }
}
