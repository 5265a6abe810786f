using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A layout that will arrange content in a circle.
    /// </summary>
    public class UICircleLayout : UIBaseLayout<UICircleLayoutSettings>
    {
        /// <summary>
        /// Create a new circle layout.
        /// </summary>
        /// <param name="settings">The settings of this circle layout.</param>
        /// <param name="bounds">The bounds within which content should be placed.</param>
        public UICircleLayout(UICircleLayoutSettings settings, Rect bounds)
        {
            this.settings = settings;
            this.bounds = bounds;
            // Padding shrinks the bounds: x is left, y top, z right, w bottom.
            this.bounds.x += this.settings.padding.x;
            this.bounds.y += this.settings.padding.y;
            this.bounds.width -= this.settings.padding.x + this.settings.padding.z;
            this.bounds.height -= this.settings.padding.y + this.settings.padding.w;
        }

        /// <summary>
        /// Triggered when content is added or remove and the layout needs to refresh.
        /// </summary>
        public override void ContentChanged()
        {
            //update layout
            MarkUpdate();
        }

        /// <summary>
        /// Update the layout of the content.
        /// </summary>
        public override void UpdatePlacement()
        {
            // Positions are only recomputed after a change was marked, and never for an empty
            // layout.
            if (markUpdate > 0 && content.Count > 0)
            {
                markUpdate = 0;
                //update positions
                float offset = (settings.useFixedOffset ? settings.fixedOffset : (settings.degree < 360f ? (content.Count > 2 ? settings.degree / (content.Count - 1) : settings.degree) : (content.Count > 1 ? 360f / content.Count : 360f)));
                // Angles are measured from 180 so that an offset of 0 places the first content at
                // the top, as the firstOffset setting describes.
                float startPoint = 180f - settings.firstOffset;
                // The anchor picks the circle centre inside the padded bounds.
                Vector2 circlePosition = new Vector2(bounds.x + UIHelper.GetXAnchor(bounds.width, settings.anchor), bounds.y + UIHelper.GetYAnchor(bounds.height, settings.anchor));

                for (int i = 0; i < content.Count; ++i)
                {
                    //set position
                    Vector2 position = VectorHelper.CirclePosition(circlePosition, settings.radius, (settings.invert ? startPoint + offset * i : startPoint - offset * i));
                    // The content anchor chooses which point of the content sits on the circle
                    // position.
                    content[i].SetLayoutPosition(position.x - UIHelper.GetXAnchor(content[i].Size.x, settings.contentAnchor) + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor), position.y - UIHelper.GetYAnchor(content[i].Size.y, settings.contentAnchor) + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                }
            }
        }
    }
}
