/*
 * Arranges UI content in columns. ContentChanged regroups the content into column lanes and marks
 * the layout for update. UpdatePlacement then measures those lanes, anchors the whole block inside
 * the padded bounds and lets each column position its own items. UpdatePlacement depends on the
 * lanes built by ContentChanged, so every content change has to pass through it first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A column layout put content in columns.
    /// </summary>
    public class UIColumnLayout : UIBaseLayout<UIColumnLayoutSettings>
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
        public UIColumnLayout(UIColumnLayoutSettings settings, Rect bounds)
        {
            this.settings = settings;
            this.bounds = bounds;
            // Padding shrinks the bounds from each side: left x, top y, right z, bottom w. For
            // example, bounds (0, 0, 200, 100) with padding (10, 5, 20, 15) become (10, 5, 170,
            // 80).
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
            alignedContent.Clear();
            //update layout
            MarkUpdate();
            //set new layout
            if (content.Count > 0)
            {
                // Horizontal filling deals items round-robin over fillCount columns, so item i
                // lands in column i % fillCount and rows read left to right. For example, 5 items
                // with fillCount 2 give the columns [0, 2, 4] and [1, 3].
                if (ColumnFill.Horizontal == settings.filling)
                {
                    int index = 0;
                    for (int i = 0; i < content.Count; ++i)
                    {
                        if (index >= alignedContent.Count)
                        {
                            alignedContent.Add(new UILayoutColumnAlignment());
                        }
                        alignedContent[index].Add(content[i]);
                        ++index;
                        if (index == settings.fillCount)
                        {
                            index = 0;
                        }
                    }
                }
                else
                {
                    // Vertical filling fills one column up to fillCount items before starting the
                    // next. For example, 5 items with fillCount 2 give [0, 1], [2, 3], [4].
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
                if (settings.invertVertical)
                {
                    // This flips top-to-bottom order inside each column, while the reversal below
                    // flips which column comes first, since lanes are measured left to right in
                    // list order.
                    for (int i = 0; i < alignedContent.Count; ++i)
                    {
                        alignedContent[i].content.Reverse();
                    }
                }
                //reverse content if needed
                if (settings.invertHorizontal)
                {
                    alignedContent.Reverse();
                }
            }
        }

        /// <summary>
        /// Update the layout of the content.
        /// </summary>
        public override void UpdatePlacement()
        {
            // The method runs only after a change was marked, and it clears the flag, so repeated
            // calls do nothing until the next change.
            if (markUpdate > 0 && content.Count > 0)
            {
                markUpdate = 0;
                Vector2 position = Vector2.zero;
                Rect contentBounds = new Rect();
                Vector2 cellSize = Vector2.zero;
                //get cell size
                for (int i = 0; i < content.Count; ++i)
                {
                    // With an align flag off, that cellSize component stays zero, so each column
                    // falls back to its own largest item in UpdateSizes.
                    if (settings.alignColumnWidth)
                    {
                        if (cellSize.x < content[i].Size.x)
                        {
                            cellSize.x = content[i].Size.x;
                        }
                    }
                    if (settings.alignRowHeight)
                    {
                        if (cellSize.y < content[i].Size.y)
                        {
                            cellSize.y = content[i].Size.y;
                        }
                    }
                }
                // UpdateSizes advances position.x by the column width plus spacing.x, so the union
                // of the lane bounds gives the block's total size.
                for (int i = 0; i < alignedContent.Count; ++i)
                {
                    //update metrics to other layout items
                    alignedContent[i].UpdateSizes(cellSize, ref position, settings.spacing, settings.alignRowHeight);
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
                // The space left over, which is the layout size minus the block size, goes to the
                // anchor helpers to find the block's offset.
                contentBounds.y = UIHelper.GetYAnchor(bounds.height - contentBounds.height, settings.anchor);
                for (int i = 0; i < alignedContent.Count; ++i)
                {
                    alignedContent[i].bounds.x += bounds.x + contentBounds.x;
                    // A column shorter than the tallest one is shifted by the height difference
                    // through columnAlignment. For example, a block height of 100 and a column
                    // height of 60 pass 40.
                    alignedContent[i].bounds.y += bounds.y + contentBounds.y + UIHelper.GetAlignment(contentBounds.height - alignedContent[i].bounds.height, settings.columnAlignment);
                    //update layout positions
                    alignedContent[i].UpdatePlacement(alignedContent[i].bounds.position, settings.spacing, settings.contentAnchor, settings.alignRowHeight);
                }
            }
        }
    }
}
