/*
 * Places content as a chain. Each item starts at the previous position plus a fixed offset plus a
 * corner of the previous item's size, chosen by relativeTo. UpdatePlacement first runs the chain
 * from zero to measure its combined extent. It then shifts the start so that extent is anchored
 * inside the padded bounds, and runs the chain again to set each item's position.
 */
using UnityEngine;
using System;

namespace VeldaRia.Makinom.UI
{
    public class UIOffsetLayout : UIBaseLayout<UIOffsetLayoutSettings>
    {
        /// <summary>
        /// Padding shrinks the bounds in the same way as in the list and row layouts.
        /// </summary>
        public UIOffsetLayout(UIOffsetLayoutSettings settings, Rect bounds)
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
            MarkUpdate();
        }

        public override void UpdatePlacement()
        {
            // Runs only with a pending update and at least one item; otherwise the mark stays set.
            if(0 < markUpdate && 0 < content.Count)
            {
                markUpdate = 0;
                Vector2 position = Vector2.zero;
                Rect totalBounds = new Rect(0, 0, 0, 0);

                for(int i = 0; i < content.Count; i++)
                {
                    // Measuring pass: each item's rectangle at its chain position is merged into
                    // totalBounds, which starts as an empty rectangle at zero.
                    ValueHelper.RectCombine(ref totalBounds, new Rect(position, content[i].Size));
                    position += settings.offset + UIHelper.GetVector2Anchor(content[i].Size, settings.relativeTo);
                }

                // Subtracting totalBounds.x and y removes the measured origin, so the anchor
                // places the whole chain's extent rather than the first item.
                position.x = bounds.x - totalBounds.x + UIHelper.GetXAnchor(bounds.width - totalBounds.width, settings.anchor);
                position.y = bounds.y - totalBounds.y + UIHelper.GetYAnchor(bounds.height - totalBounds.height, settings.anchor);

                if(true == settings.invert)
                {
                    // Inverted order builds the chain from the last item but reuses the extent
                    // measured in forward order.
                    for(int i = content.Count - 1; i >= 0; i--)
                    {
                        content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor), position.y + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                        position += settings.offset + UIHelper.GetVector2Anchor(content[i].Size, settings.relativeTo);
                    }
                }
                else
                {
                    for(int i = 0; i < content.Count; i++)
                    {
                        content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor), position.y + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                        position += settings.offset + UIHelper.GetVector2Anchor(content[i].Size, settings.relativeTo);
                    }
                }
            }
        }
    }
}
