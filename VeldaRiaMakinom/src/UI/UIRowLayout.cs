/*
 * Groups content into rows and places them as one anchored block. ContentChanged rebuilds the row
 * groups from the content order, applies the fill direction and both inversions, and marks an
 * update. UpdatePlacement takes the largest sizes for the aligned axes and lets each row size
 * itself while carrying a shared position. It then anchors the combined block in the padded
 * bounds, aligns each row by rowAlignment, and has each row place its items.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    public class UIRowLayout : UIBaseLayout<UIRowLayoutSettings>
    {
        /// <summary>
        /// Column or row aligned content.
        /// </summary>
        protected List<UILayoutRowAlignment> alignedContent = new List<UILayoutRowAlignment>();

        /// <summary>
        /// Padding shrinks the bounds in the same way as in the list and offset layouts.
        /// </summary>
        public UIRowLayout(UIRowLayoutSettings settings, Rect bounds)
        {
            this.settings = settings;
            this.bounds = bounds;
            this.bounds.x += this.settings.padding.x;
            this.bounds.y += this.settings.padding.y;
            this.bounds.width -= this.settings.padding.x + this.settings.padding.z;
            this.bounds.height -= this.settings.padding.y + this.settings.padding.w;
        }

        public override void ContentChanged()
        {
            // Groups are rebuilt from scratch on every add and remove. Reorder in the base class
            // does not call this method.
            alignedContent.Clear();
            MarkUpdate();

            if(0 < content.Count)
            {
                //
                // Add to pseudo-columns/rows:
                //
                if(ColumnFill.Horizontal == settings.filling)
                {
                    // Horizontal filling: items fill a row until it holds fillCount, then a new
                    // row starts. For example, 7 items with fillCount 3 give rows of 3, 3 and 1.
                    UILayoutRowAlignment row = new UILayoutRowAlignment();
                    alignedContent.Add(row);

                    for(int i = 0; i < content.Count; i++)
                    {
                        if(row.Count == settings.fillCount)
                        {
                            row = new UILayoutRowAlignment();
                            alignedContent.Add(row);
                        }

                        row.Add(content[i]);
                    }
                }
                else
                {
                    // Vertical filling: items are dealt round-robin over up to fillCount rows. For
                    // example, 7 items with fillCount 3 give rows [0, 3, 6], [1, 4] and [2, 5].
                    int currentRow = 0;

                    for(int i = 0; i < content.Count; i++)
                    {
                        if(currentRow >= alignedContent.Count)
                        {
                            alignedContent.Add(new UILayoutRowAlignment());
                        }

                        alignedContent[currentRow].Add(content[i]);
                        currentRow++;

                        // Wraps back to the first row after fillCount rows have each received an
                        // item.
                        if(currentRow == settings.fillCount)
                        {
                            currentRow = 0;
                        }
                    }
                }

                // Reverses the item order within each row, after grouping.
                if(true == settings.invertHorizontal)
                {
                    for(int i = 0; i < alignedContent.Count; i++)
                    {
                        alignedContent[i].content.Reverse();
                    }
                }

                // Reverses the order of the rows.
                if(true == settings.invertVertical)
                {
                    alignedContent.Reverse();
                }
            }
        }

        public override void UpdatePlacement()
        {
            if(0 < markUpdate && 0 < content.Count)
            {
                markUpdate = 0;
                Vector2 position = Vector2.zero;
                Vector2 largestSize = Vector2.zero;
                Rect totalBounds = new Rect();

                for(int i = 0; i < content.Count; i++)
                {
                    // Largest sizes are taken only on the aligned axes; an axis that is not
                    // aligned stays 0.
                    if(true == settings.alignColumnWidth && largestSize.x < content[i].Size.x)
                    {
                        largestSize.x = content[i].Size.x;
                    }

                    if(true == settings.alignRowHeight && largestSize.y < content[i].Size.y)
                    {
                        largestSize.y = content[i].Size.y;
                    }
                }

                //
                // Update the width and height of each row.
                // Adds in all rows together.
                //
                for(int i = 0; i < alignedContent.Count; i++)
                {
                    // position is passed by reference and carried from one row to the next while
                    // each row updates its bounds.
                    alignedContent[i].UpdateSizes(largestSize, ref position, settings.spacing, settings.alignColumnWidth);

                    if(0 == i)
                    {
                        // The first row's bounds seed the total, so the empty starting Rect is
                        // never merged in.
                        totalBounds = alignedContent[i].bounds;
                    }
                    else
                    {
                        ValueHelper.RectCombine(ref totalBounds, alignedContent[i].bounds);
                    }
                }

                //
                // Update the starting position of all added content since we now know the total size of all rows.
                //
                totalBounds.x = UIHelper.GetXAnchor(bounds.width - totalBounds.width, settings.anchor);
                // From here on, totalBounds x and y hold the block's anchor offset in the free
                // space, not its measured origin.
                totalBounds.y = UIHelper.GetYAnchor(bounds.height - totalBounds.height, settings.anchor);

                for(int i = 0; i < alignedContent.Count; i++)
                {
                    // Each row moves by the layout origin and the block offset, plus rowAlignment
                    // over the width it lacks against the block. For example, a total width of 500
                    // and a row width of 300 leave 200 to align within.
                    alignedContent[i].bounds.x += bounds.x + totalBounds.x + UIHelper.GetAlignment(totalBounds.width - alignedContent[i].bounds.width, settings.rowAlignment);
                    alignedContent[i].bounds.y += bounds.y + totalBounds.y;
                    // The row places its items starting from its final position.
                    alignedContent[i].UpdatePlacement(alignedContent[i].bounds.position, settings.spacing, settings.contentAnchor, settings.alignColumnWidth);
                }
            }
        }
    }
}
