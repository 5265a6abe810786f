/*
 * Settings for the row layout. Besides the grid-like fields, they add row alignment and size
 * alignment per axis. Create builds a UIRowLayout that keeps a reference to these settings.
 */
namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("Row", "Arranges content in rows.")]
    public class UIRowLayoutSettings : UIBaseLayoutSettings
    {
        [EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.", "")]
        [EditorFoldout("Row Layout Settings", "Define how the row layout is arranged.", "")]
        public UnityEngine.TextAnchor anchor = 0;

        [EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).", "")]
        public UnityEngine.Vector4 padding = UnityEngine.Vector4.zero;

        /// <summary>
        /// Both axes are passed to every row as one Vector2 when sizing and placing.
        /// </summary>
        [EditorHelp("Spacing", "The space between added content.\nX = horizontal space\nY = vertical space", "")]
        public UnityEngine.Vector2 spacing = UnityEngine.Vector2.zero;

        [EditorHelp("Filling", "Defines how the content will be filled into the row layout.\nEither 'Vertical' or 'Horizontal'.", "")]
        [EditorSeparator]
        public ColumnFill filling = ColumnFill.Horizontal;

        /// <summary>
        /// The editor keeps this at 1 or more. With Horizontal filling it caps the items per row;
        /// with Vertical it is the number of rows the items are dealt across.
        /// </summary>
        [EditorHelp("Fill Count", "Define the number of content per column/row.\nVertical: The number of content per column.\nHorizontal: The number of content per row.", "")]
        [EditorLimit(1)]
        public int fillCount = 10;

        /// <summary>
        /// Reverses the items within each row after grouping.
        /// </summary>
        [EditorHelp("Invert Horizontal", "Horizontal filling of a row will be reversed.", "")]
        public bool invertHorizontal = false;

        /// <summary>
        /// Reverses the row order after grouping.
        /// </summary>
        [EditorHelp("Invert Vertical", "Vertical filling of a column will be reversed.", "")]
        public bool invertVertical = false;

        [EditorHelp("Content Anchor", "Select the anchor for placing content in relation to other content in the same row.", "")]
        [EditorSeparator]
        public UnityEngine.TextAnchor contentAnchor = 0;

        /// <summary>
        /// Applied to the difference between the total block width and each row's own width.
        /// </summary>
        [EditorHelp("Row Alignment", "Select how rows of content will be aligned.\nRows will be aligned using the row with the highest width.", "")]
        public UnityEngine.TextAlignment rowAlignment = 0;

        /// <summary>
        /// When off, the largest height passed to the rows stays 0.
        /// </summary>
        [EditorHelp("Align Row Height", "The height of all rows will be aligned to the highest row height.", "")]
        public bool alignRowHeight = false;

        /// <summary>
        /// When off, the largest width stays 0. The flag is also passed to each row for sizing and
        /// placement.
        /// </summary>
        [EditorHelp("Align Column Width", "The width of all columns will be aligned to the highest column width.", "")]
        [EditorEndFoldout]
        public bool alignColumnWidth = false;

        //-----

        public override UIBaseLayout Create(UnityEngine.Rect bounds)
        {
            return new UIRowLayout(this, bounds);
        }
    }
}
