/*
 * Places content in one horizontal or vertical line within padded bounds. Adding or removing
 * content only marks an update. UpdatePlacement then takes the largest content size, works out the
 * total size of the line, and anchors that block in the bounds. It then walks the content forwards
 * or backwards and sets each item's layout position. With alignSize, every item takes a slot of
 * the largest size along the line; otherwise each item advances by its own size. Across the line,
 * the fill anchor aligns items within the largest size.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public class UIListLayout : UIBaseLayout<UIListLayoutSettings>
    {
        /// <summary>
        /// Shrinks the given bounds by the padding. Left and top move the origin, while left plus
        /// right and top plus bottom reduce the width and height. For example, bounds (0, 0, 800,
        /// 600) with padding (10, 20, 30, 40) become (10, 20, 760, 540).
        /// </summary>
        public UIListLayout(UIListLayoutSettings settings, Rect bounds)
        {
            this.settings = settings;
            this.bounds = bounds;
            this.bounds.x += this.settings.padding.x;
            this.bounds.y += this.settings.padding.y;
            this.bounds.width -= this.settings.padding.x + this.settings.padding.z;
            this.bounds.height -= this.settings.padding.y + this.settings.padding.w;
        }

        /// <summary>
        /// Only marks the update, so several changes in a row lead to a single placement pass.
        /// </summary>
        public override void ContentChanged()
        {
            MarkUpdate();
        }

        public override void UpdatePlacement()
        {
            // Runs only if content changed since the last pass and the list is not empty.
            // markUpdate is reset only when placement runs, so a change made while empty stays
            // pending.
            if(0 < markUpdate && 0 < content.Count)
            {
                markUpdate = 0;
                Vector2 position = Vector2.zero;
                Vector2 boundsSize = Vector2.zero;
                Vector2 largestSize = Vector2.zero;

                // Largest width and height are found separately and may come from different items.
                // For example, sizes (100, 20) and (50, 40) give (100, 40).
                for(int i = 0; i < content.Count; i++)
                {
                    if(largestSize.x < content[i].Size.x)
                    {
                        largestSize.x = content[i].Size.x;
                    }

                    if(largestSize.y < content[i].Size.y)
                    {
                        largestSize.y = content[i].Size.y;
                    }
                }

                if(ColumnFill.Horizontal == settings.fill)
                {
                    // Spacing goes only between items, so n items add n - 1 spacings, and the line
                    // is as tall as its tallest item. For example, 3 items with spacing 5 start
                    // from a width of 10.
                    boundsSize.x = (settings.spacing * (content.Count - 1));
                    boundsSize.y = largestSize.y;

                    if(true == settings.alignSize)
                    {
                        // Each item takes a slot as wide as the widest item. For example, 3 items,
                        // largest width 100 and spacing 5 give 10 + 300 = 310.
                        boundsSize.x += (largestSize.x * content.Count);
                    }
                    else
                    {
                        for(int i = 0; i < content.Count; i++)
                        {
                            boundsSize.x += content[i].Size.x;
                        }
                    }

                    // The block is placed within the free space left in the bounds, using the
                    // layout anchor. For example, a bounds width of 760 and a block width of 310
                    // leave 450 for the anchor to place the block in.
                    position.x = bounds.x + UIHelper.GetXAnchor(bounds.width - boundsSize.x, settings.anchor);
                    position.y = bounds.y + UIHelper.GetYAnchor(bounds.height - boundsSize.y, settings.anchor);

                    if(true == settings.alignSize)
                    {
                        if(true == settings.invert)
                        {
                            // Inverted order: the last item is placed first, at the block's start,
                            // and the first item ends up at the far end.
                            for(int i = content.Count - 1; i >= 0; i--)
                            {
                                // Within its slot, an item is shifted by the fill anchor over the
                                // difference to the largest size on each axis. It is then shifted
                                // by an offset from its own size and LayoutAnchor.
                                content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(largestSize.x - content[i].Size.x, settings.fillAnchor) + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor),
                                                             position.y + UIHelper.GetYAnchor(largestSize.y - content[i].Size.y, settings.fillAnchor) + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                                // Each step adds the largest width plus spacing, so smaller items
                                // keep even slots.
                                position.x += largestSize.x + settings.spacing;
                            }
                        }
                        else
                        {
                            for(int i = 0; i < content.Count; i++)
                            {
                                content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(largestSize.x - content[i].Size.x, settings.fillAnchor) + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor),
                                                             position.y + UIHelper.GetYAnchor(largestSize.y - content[i].Size.y, settings.fillAnchor) + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                                position.x += largestSize.x + settings.spacing;
                            }
                        }
                    }
                    else
                    {
                        if(true == settings.invert)
                        {
                            for(int i = content.Count - 1; i >= 0; i--)
                            {
                                // Without alignSize there is no slot to align in along x, so only
                                // the item's own anchor offset is added. The fill anchor still
                                // aligns the item within the tallest height.
                                content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor),
                                                             position.y + UIHelper.GetYAnchor(largestSize.y - content[i].Size.y, settings.fillAnchor) + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                                // Moves on by this item's own width plus the spacing.
                                position.x += content[i].Size.x + settings.spacing;
                            }
                        }
                        else
                        {
                            for(int i = 0; i < content.Count; i++)
                            {
                                content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor),
                                                             position.y + UIHelper.GetYAnchor(largestSize.y - content[i].Size.y, settings.fillAnchor) + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                                position.x += content[i].Size.x + settings.spacing;
                            }
                        }
                    }
                }
                else
                {
                    // Vertical line, the same as the horizontal case with the axes swapped: width
                    // is the widest item, and spacing is counted n - 1 times along y.
                    boundsSize.x = largestSize.x;
                    boundsSize.y = (settings.spacing * (content.Count - 1));

                    if(true == settings.alignSize)
                    {
                        boundsSize.y += (largestSize.y * content.Count);
                    }
                    else
                    {
                        for(int i = 0; i < content.Count; i++)
                        {
                            boundsSize.y += content[i].Size.y;
                        }
                    }

                    position.x = bounds.x + UIHelper.GetXAnchor(bounds.width - boundsSize.x, settings.anchor);
                    position.y = bounds.y + UIHelper.GetYAnchor(bounds.height - boundsSize.y, settings.anchor);

                    if(true == settings.alignSize)
                    {
                        if(true == settings.invert)
                        {
                            // Inverted order: the last item is placed first, at the block's start.
                            for(int i = content.Count - 1; i >= 0; i--)
                            {
                                content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(largestSize.x - content[i].Size.x, settings.fillAnchor) + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor),
                                                             position.y + UIHelper.GetYAnchor(largestSize.y - content[i].Size.y, settings.fillAnchor) + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                                // Each step adds the largest height plus spacing.
                                position.y += largestSize.y + settings.spacing;
                            }
                        }
                        else
                        {
                            for(int i = 0; i < content.Count; i++)
                            {
                                content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(largestSize.x - content[i].Size.x, settings.fillAnchor) + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor),
                                                             position.y + UIHelper.GetYAnchor(largestSize.y - content[i].Size.y, settings.fillAnchor) + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                                position.y += largestSize.y + settings.spacing;
                            }
                        }
                    }
                    else
                    {
                        if(true == settings.invert)
                        {
                            for(int i = content.Count - 1; i >= 0; i--)
                            {
                                // Here the fill anchor aligns items within the widest width, while
                                // y uses only the item's own anchor offset.
                                content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(largestSize.x - content[i].Size.x, settings.fillAnchor) + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor),
                                                             position.y + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                                position.y += content[i].Size.y + settings.spacing;
                            }
                        }
                        else
                        {
                            for(int i = 0; i < content.Count; i++)
                            {
                                content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(largestSize.x - content[i].Size.x, settings.fillAnchor) + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor),
                                                             position.y + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                                // Moves on by this item's own height plus the spacing.
                                position.y += content[i].Size.y + settings.spacing;
                            }
                        }
                    }
                }
            }
        }
    }
}
