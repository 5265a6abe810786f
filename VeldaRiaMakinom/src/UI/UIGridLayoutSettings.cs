/*
 * Settings for a grid arrangement of content. They set the anchor and padding within the bounds,
 * the spacing per axis, the fill direction with a count per row or column, optional reversal along
 * each axis, and the anchor of content within its row or column. Create builds a UIGridLayout for
 * the given bounds from these settings.
 */
namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("Grid", "Arranges content in a grid.")]
    public class UIGridLayoutSettings : UIBaseLayoutSettings
    {
        [EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.", "")]
        [EditorFoldout("Grid Layout Settings", "Define how the grid layout is arranged.", "")]
        public UnityEngine.TextAnchor anchor = 0;

        /// <summary>
        /// The components are read as left, top, right and bottom, not as a position and a size.
        /// </summary>
        [EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).", "")]
        public UnityEngine.Vector4 padding = UnityEngine.Vector4.zero;

        [EditorHelp("Spacing", "The space between added content.\nX = horizontal space\nY = vertical space", "")]
        public UnityEngine.Vector2 spacing = UnityEngine.Vector2.zero;

        [EditorHelp("Filling", "Defines how the content will be filled into the grid layout.\nEither 'Vertical' or 'Horizontal'.", "")]
        [EditorSeparator]
        public ColumnFill filling = ColumnFill.Horizontal;

        /// <summary>
        /// The editor keeps this at 1 or more, so a row or column always holds at least one item.
        /// </summary>
        [EditorHelp("Fill Count", "Define the number of content per column/row.\nVertical: The number of content per column.\nHorizontal: The number of content per row.", "")]
        [EditorLimit(1)]
        public int fillCount = 10;

        [EditorHelp("Invert Horizontal", "Horizontal filling of a row will be reversed.", "")]
        public bool invertHorizontal = false;

        [EditorHelp("Invert Vertical", "Vertical filling of a column will be reversed.", "")]
        public bool invertVertical = false;

        [EditorHelp("Content Anchor", "Select the anchor for placing content in relation to other content in the same row/column.", "")]
        [EditorEndFoldout]
        public UnityEngine.TextAnchor contentAnchor = 0;

        //-----

        public override UIBaseLayout Create(UnityEngine.Rect bounds)
        {
            // Each call returns a new layout instance.
            return new UIGridLayout(this, bounds);
        }
    }
}
