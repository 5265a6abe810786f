/*
 * Settings for the single-line list layout. Create builds a UIListLayout that keeps a reference to
 * these settings and reads them on each placement pass.
 */
namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("List", "Arranges content in a vertical or horizontal.")]
    public class UIListLayoutSettings : UIBaseLayoutSettings
    {
        [EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.", "")]
        [EditorFoldout("List Layout Settings", "Define how the list layout is arranged.", "")]
        public UnityEngine.TextAnchor anchor = 0;

        [EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).", "")]
        public UnityEngine.Vector4 padding = UnityEngine.Vector4.zero;

        /// <summary>
        /// A single value, used only along the fill direction between neighbouring items, n - 1
        /// times for n items.
        /// </summary>
        [EditorHelp("Spacing", "The space between added content.", "")]
        public float spacing = 0;

        [EditorHelp("List Fill", "Defines how the content will be filled into the list.\nEither 'Vertical' or 'Horizontal'.", "")]
        [EditorSeparator]
        public ColumnFill fill = ColumnFill.Horizontal;

        /// <summary>
        /// Aligns each item within the largest size across the line, and also along the line when
        /// alignSize is on.
        /// </summary>
        [EditorHelp("Fill Anchor", "Select the anchor for placing content in relation to other content in the list.", "")]
        public UnityEngine.TextAnchor fillAnchor = 0;

        /// <summary>
        /// When on, every item takes a slot of the largest size along the fill direction, and the
        /// total length uses that size n times.
        /// </summary>
        [EditorHelp("Align Size", "Vertical: The height for placing content will be aligned to the highest content height.\nHorizontal: The width for placing content will be aligned to the highest content width.", "")]
        public bool alignSize = false;

        /// <summary>
        /// Reverses only the order in which items are placed; the content list keeps its order.
        /// </summary>
        [EditorHelp("Invert", "The list will be reversed.", "")]
        [EditorEndFoldout]
        public bool invert = false;

        //-----

        public override UIBaseLayout Create(UnityEngine.Rect bounds)
        {
            return new UIListLayout(this, bounds);
        }
    }
}
