/*
 * Arranges UI content in a uniform grid. ContentChanged splits the content into rows (horizontal
 * filling) or columns (vertical filling) of at most fillCount items and marks an update.
 * UpdatePlacement then sizes every cell to the largest content, stacks the lanes, anchors the
 * block in the padded bounds and lets each lane place its items. The invert settings reverse both
 * the item order inside lanes and the lane order, and they push a shorter last lane to the far
 * side.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A layout put content in a grid.
    /// </summary>
    public class UIGridLayout : UIBaseLayout<UIGridLayoutSettings>
    {
        /// <summary>
        /// The internally used content lanes.
        /// </summary>
        protected List<UILayoutBaseAlignment> alignedContent = new List<UILayoutBaseAlignment>();

        /// <summary>
        /// Create a new layout.
        /// </summary>
        /// <param name="settings">The settings of this layout.</param>
        /// <param name="bounds">The bounds within which content should be placed.</param>
        public UIGridLayout(UIGridLayoutSettings settings, Rect bounds)
        {
            this.settings = settings;
            this.bounds = bounds;
            // The bounds are reduced by padding (left x, top y, right z, bottom w), and all later
            // offsets are relative to this smaller rectangle.
            this.bounds.x += this.settings.padding.x;
            this.bounds.y += this.settings.padding.y;
            this.bounds.width -= this.settings.padding.x + this.settings.padding.z;
            this.bounds.height -= this.settings.padding.y + this.settings.padding.w;
        }

        /// <summary>
        /// Troggered when content is added or remove and the layout needs to refresh.
        /// </summary>
        public override void ContentChanged()
        {
            // The lanes are rebuilt from scratch on each change, and with no content the list
            // stays empty.
            alignedContent.Clear();
            //update layout
            MarkUpdate();
            //set new layout
            if (content.Count > 0)
            {
                // Horizontal filling builds rows of fillCount items. For example, 5 items with
                // fillCount 3 give the rows [0, 1, 2] and [3, 4].
                if (ColumnFill.Horizontal == settings.filling)
                {
                    UILayoutRowAlignment row = new UILayoutRowAlignment();
                    alignedContent.Add(row);
                    for (int i = 0; i < content.Count; ++i)
                    {
                        if (row.Count == settings.fillCount)
                        {
                            row = new UILayoutRowAlignment();
                            alignedContent.Add(row);
                        }
                        row.Add(content[i]);
                    }
                }
                else
                {
                    // Vertical filling builds columns the same way, starting a new column once the
                    // current one holds fillCount items.
                    UILayoutColumnAlignment column = new UILayoutColumnAlignment();
                    alignedContent.Add(column);
                    for (int i = 0; i < content.Count; ++i)
                    {
                        if (column.Count == settings.fillCount)
                        {
                            column = new UILayoutColumnAlignment();
                            alignedContent.Add(column);
                        }
                        column.Add(content[i]);
                    }
                }
                //reverse content if needed
                if ((ColumnFill.Horizontal == settings.filling && settings.invertHorizontal) ||
                    (ColumnFill.Horizontal != settings.filling && settings.invertVertical))
                {
                    // The invert flag that matches the fill direction reverses the order inside
                    // each lane, for example invertHorizontal on rows.
                    for (int i = 0; i < alignedContent.Count; ++i)
                    {
                        alignedContent[i].content.Reverse();
                    }
                }
                //reverse content if needed
                if ((ColumnFill.Horizontal == settings.filling && settings.invertVertical) ||
                    (ColumnFill.Horizontal != settings.filling && settings.invertHorizontal))
                {
                    // The other invert flag reverses the lane order, for example invertVertical
                    // puts the last row on top.
                    alignedContent.Reverse();
                }
            }
        }

        /// <summary>
        /// Update the layout of the content.
        /// </summary>
        public override void UpdatePlacement()
        {
            // The method runs only while an update is marked, and it clears the flag so that later
            // calls are skipped until the next change.
            if (markUpdate > 0 && content.Count > 0)
            {
                markUpdate = 0;
                Vector2 position = Vector2.zero;
                Rect contentBounds = new Rect();
                Vector2 cellSize = Vector2.zero;
                //get cell size
                for (int i = 0; i < content.Count; ++i)
                {
                    // Both the largest width and the largest height over all content are taken, so
                    // every cell in the grid gets the same size.
                    if (cellSize.x < content[i].Size.x)
                    {
                        cellSize.x = content[i].Size.x;
                    }
                    if (cellSize.y < content[i].Size.y)
                    {
                        cellSize.y = content[i].Size.y;
                    }
                }
                // UpdateSizes is called with align set to true, so the lane lengths come from the
                // cell size. Rows advance position.y and columns advance position.x, which stacks
                // the lanes from origin (0, 0).
                for (int i = 0; i < alignedContent.Count; ++i)
                {
                    //update metrics to other layout items
                    alignedContent[i].UpdateSizes(cellSize, ref position, settings.spacing, true);
                    //extend bounds
                    if (i == 0)
                    {
                        contentBounds = alignedContent[i].bounds;
                    }
                    else
                    {
                        ValueHelper.RectCombine(ref contentBounds, alignedContent[i].bounds);
                    }
                }
                //update positions according to anchor
                contentBounds.x = UIHelper.GetXAnchor(bounds.width - contentBounds.width, settings.anchor);
                // The layout's free space, meaning its size minus the block size, is resolved
                // through the anchor to give the block offset inside the padded bounds.
                contentBounds.y = UIHelper.GetYAnchor(bounds.height - contentBounds.height, settings.anchor);

                for (int i = 0; i < alignedContent.Count; ++i)
                {
                    if (ColumnFill.Horizontal == settings.filling)
                    {
                        if (settings.invertHorizontal)
                        {
                            // When rows are reversed, the shorter last row is pushed to the right
                            // edge. For example, with cells 50 wide and no spacing, rows of 150
                            // and 100 pass a difference of 50 to GetAlignment.
                            alignedContent[i].bounds.x += bounds.x + contentBounds.x + UIHelper.GetAlignment(contentBounds.width - alignedContent[i].bounds.width, TextAlignment.Right);
                        }
                        else
                        {
                            alignedContent[i].bounds.x += bounds.x + contentBounds.x;
                        }
                        alignedContent[i].bounds.y += bounds.y + contentBounds.y;
                    }
                    else
                    {
                        alignedContent[i].bounds.x += bounds.x + contentBounds.x;
                        if (settings.invertVertical)
                        {
                            // When columns are reversed, the shorter last column is pushed toward
                            // the bottom by its height difference to the block.
                            alignedContent[i].bounds.y += bounds.y + contentBounds.y + UIHelper.GetAlignment(contentBounds.height - alignedContent[i].bounds.height, VerticalAlignment.Bottom);
                        }
                        else
                        {
                            alignedContent[i].bounds.y += bounds.y + contentBounds.y;
                        }
                    }
                    //update layout positions
                    alignedContent[i].UpdatePlacement(alignedContent[i].bounds.position, settings.spacing, settings.contentAnchor, true);
                }
            }
        }
    }
}
