using System.Linq;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A layout that will arrange content in a column.
    /// </summary>
    [EditorSettingInfo("Column", "Arranges content in columns.")]
    public class UIColumnLayoutSettings : UIBaseLayoutSettings
    {
        #region Column Layout Settings

        /// <summary>
        /// The anchor of content in relation to the layout bounds. E.g. "lower left" will place content in
        /// the lower left corner.
        /// </summary>
        [EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.", "")]
        [EditorFoldout("Column Layout Settings", "Define how the column layout is arranged.", "")]
        public TextAnchor anchor = TextAnchor.UpperLeft;

        /// <summary>
        /// Vector4 order is left, top, right, bottom; the layout subtracts x plus z from width and
        /// y plus w from height.
        /// </summary>
        [EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).", "")]
        public Vector4 padding = Vector4.zero;

        //-------------------- Spacing --------------------
        [EditorHelp("Spacing", "The space between added content.\nX = horizontal space\nY = vertical space", "")]
        public Vector2 spacing = Vector2.zero;

        //-------------------- Filling --------------------
        [EditorHelp("Filling", "Defines how the content will be filled into the column layout.\nEither 'Vertical' or 'Horizontal'.", "")]
        [EditorSeparator]
        public ColumnFill filling = ColumnFill.Vertical;

        //-------------------- Fill Count --------------------
        [EditorHelp("Fill Count", "Define the number of content per column/row.\nVertical: The number of content per column.\nHorizontal: The number of content per row.", "")]
        [EditorLimit(1f, false)]
        public int fillCount = 10;

        //-------------------- Invert Horizontal --------------------
        [EditorHelp("Invert Horizontal", "Horizontal filling of a row will be reversed.", "")]
        public bool invertHorizontal = false;

        //-------------------- Invert Vertical --------------------
        [EditorHelp("Invert Vertical", "Vertical filling of a column will be reversed.", "")]
        public bool invertVertical = false;

        //-------------------- Content Anchor --------------------
        [EditorHelp("Content Anchor", "Select the anchor for placing content in relation to other content in the same column.", "")]
        [EditorSeparator]
        public TextAnchor contentAnchor = TextAnchor.UpperLeft;

        //-------------------- Column Alignment --------------------
        [EditorHelp("Column Alignment", "Select how columns of content will be aligned.\nColumns will be aligned using the column with the highest height.", "")]
        public VerticalAlignment columnAlignment = VerticalAlignment.Top;

        //-------------------- Align Row Height --------------------
        [EditorHelp("Align Row Height", "The height of all rows will be aligned to the highest row height.", "")]
        public bool alignRowHeight = false;

        //-------------------- Align Column Width --------------------
        [EditorHelp("Align Column Width", "The width of all columns will be aligned to the highest column width.", "")]
        [EditorEndFoldout]
        public bool alignColumnWidth = false;

        #endregion

        /// <summary>
        /// Create a new layout from this layout settings.
        /// This method will be called on an external layout objects.
        /// </summary>
        /// <param name="bounds">The bounds within which content should be placed.</param>
        public override UIBaseLayout Create(Rect bounds)
        {
            // Each call builds a new layout holding a reference to these settings.
            return new UIColumnLayout(this, bounds);
        }
    }
}
