using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A base alignment of ordered content.
    /// </summary>
    public abstract class UILayoutBaseAlignment
    {
        /// <summary>
        /// Update the final placement of the content.
        /// </summary>
        /// <param name="position">The position at which the content will be placed.</param>
        /// <param name="spacing">The spacing between the contents.</param>
        /// <param name="anchor">The anchor of the content within available bounds.</param>
        /// <param name="align">Align the length of all contents.</param>
        public abstract void UpdatePlacement(Vector2 position, Vector2 spacing, TextAnchor anchor, bool align);

        /// <summary>
        /// Get the number of contents currently in this alignment.
        /// </summary>
        public int Count
        {
            // Number of contents added to this lane; layouts compare it with the fill count to
            // start a new lane.
            get { return content.Count; }
        }

        /// <summary>
        /// Add a new content to the alignment.
        /// </summary>
        /// <param name="content">The content to be added.</param>
        public void Add(IUIBase content)
        {
            this.content.Add(content);
        }

        /// <summary>
        /// Remove a content from the alignment.
        /// </summary>
        /// <param name="content">The content to be removed</param>
        public void Remove(IUIBase content)
        {
            this.content.Remove(content);
        }

        /// <summary>
        /// Update the size of the alignment based on its contents.
        /// </summary>
        /// <param name="cellSize">The current cell size of the alignment lane.</param>
        /// <param name="position">The position at which the content will be added.</param>
        /// <param name="spacing">The spacing between the contents.</param>
        /// <param name="align">True if the cell sizes should be aligned. False otherwise.</param>
        public virtual void UpdateSizes(Vector2 cellSize, ref Vector2 position, Vector2 spacing, bool align)
        {
            // The lane starts from the cell size shared by the layout and only grows, so each lane
            // is at least as large as the largest content in it.
            this.cellSize = cellSize;
            for (int i = 0; i < content.Count; ++i)
            {
                // Widest content sets the lane width; example: sizes 40 and 60 with a shared width
                // of 50 give 60.
                if (this.cellSize.x < content[i].Size.x)
                {
                    this.cellSize.x = content[i].Size.x;
                }
                
                if (this.cellSize.y < content[i].Size.y)
                {
                    this.cellSize.y = content[i].Size.y;
                }
            }
        }

        /// <summary>
        /// The currently stored content of this alignment.
        /// </summary>
        public List<IUIBase> content = new List<IUIBase>();
        /// <summary>
        /// The internally used cell size.
        /// </summary>
        public Vector2 cellSize = Vector2.zero;
        /// <summary>
        /// The bounds that the alignment is using for placing its content.
        /// </summary>
        public Rect bounds = new Rect();
    }

    /// <summary>
    /// A column alignment of ordered content.
    /// </summary>
    public class UILayoutColumnAlignment : UILayoutBaseAlignment
    {
        /// <summary>
        /// Update the size of the alignment based on its contents.
        /// </summary>
        /// <param name="cellSize">The current cell size of the alignment lane.</param>
        /// <param name="position">The position at which the content will be added.</param>
        /// <param name="spacing">The spacing between the contents.</param>
        /// <param name="align">True if the cell sizes should be aligned. False otherwise.</param>
        public override void UpdateSizes(Vector2 cellSize, ref Vector2 position, Vector2 spacing, bool align)
        {
            // Lane size must be known before the bounds below are computed.
            base.UpdateSizes(cellSize, ref position, spacing, align);
            this.bounds.position = position;
            this.bounds.width = this.cellSize.x;
            // Spacing is only between contents, so n contents add n minus 1 gaps; example: 3
            // contents, spacing 5, heights 20 each give 2*5 + 3*20 = 70. With no content this is
            // negative.
            this.bounds.height = (content.Count - 1) * spacing.y;
            if (align)
            {
                // Aligned mode uses the largest height for every content, matching the step in
                // UpdatePlacement.
                this.bounds.height += this.cellSize.y * content.Count;
            }
            else
            {
                for (int i = 0; i < content.Count; ++i)
                {
                    this.bounds.height += content[i].Size.y;
                }
            }
            // Moves the shared position right by this lane's width plus spacing, so the next
            // column starts beside this one; the caller relies on this ref update.
            position.x += this.cellSize.x + spacing.x;
        }

        /// <summary>
        /// Update the final placement of the content.
        /// </summary>
        /// <param name="position">The position at which the content will be placed.</param>
        /// <param name="spacing">The spacing between the contents.</param>
        /// <param name="anchor">The anchor of the content within available bounds.</param>
        /// <param name="align">Align the length of all contents.</param>
        public override void UpdatePlacement(Vector2 position, Vector2 spacing, TextAnchor anchor, bool align)
        {
            for (int i = 0; i < content.Count; ++i)
            {
                // The aligned branch must step by cell height to match the height added in
                // UpdateSizes, or placement and bounds disagree.
                if (align)
                {
                    //align on cellSize
                    content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(cellSize.x - content[i].Size.x, anchor) + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor), position.y + UIHelper.GetYAnchor(cellSize.y - content[i].Size.y, anchor) + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                    position.y += cellSize.y + spacing.y;
                }
                else
                {
                    //align on content size
                    content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(cellSize.x - content[i].Size.x, anchor) + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor), position.y + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                    position.y += content[i].Size.y + spacing.y;
                }
            }
        }
    }

    /// <summary>
    /// A row alignment of ordered content.
    /// </summary>
    public class UILayoutRowAlignment : UILayoutBaseAlignment
    {
        /// <summary>
        /// Update the size of the alignment based on its contents.
        /// </summary>
        /// <param name="cellSize">The current cell size of the alignment lane.</param>
        /// <param name="position">The position at which the content will be added.</param>
        /// <param name="spacing">The spacing between the contents.</param>
        /// <param name="align">True if the cell sizes should be aligned. False otherwise.</param>
        public override void UpdateSizes(Vector2 cellSize, ref Vector2 position, Vector2 spacing, bool align)
        {
            base.UpdateSizes(cellSize, ref position, spacing, align);
            this.bounds.position = position;
            // Spacing is only between contents, so n contents add n minus 1 gaps; with no content
            // this is negative.
            this.bounds.width = (content.Count - 1) * spacing.x;
            this.bounds.height = this.cellSize.y;
            if (align)
            {
                this.bounds.width += this.cellSize.x * content.Count;
            }
            else
            {
                for (int i = 0; i < content.Count; ++i)
                {
                    this.bounds.width += content[i].Size.x;
                }
            }
            // Moves the shared position down by this row's height plus spacing, so the next row
            // starts below this one.
            position.y += this.cellSize.y + spacing.y;
        }

        /// <summary>
        /// Update the final placement of the content.
        /// </summary>
        /// <param name="position">The position at which the content will be placed.</param>
        /// <param name="spacing">The spacing between the contents.</param>
        /// <param name="anchor">The anchor of the content within available bounds.</param>
        /// <param name="align">Align the length of all contents.</param>
        public override void UpdatePlacement(Vector2 position, Vector2 spacing, TextAnchor anchor, bool align)
        {
            for (int i = 0; i < content.Count; ++i)
            {
                // The aligned branch must step by cell width to match the width added in
                // UpdateSizes.
                if (align)
                {
                    //align on cellSize
                    content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(cellSize.x - content[i].Size.x, anchor) + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor), position.y + UIHelper.GetYAnchor(cellSize.y - content[i].Size.y, anchor) + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                    position.x += cellSize.x + spacing.x;
                }
                else
                {
                    //align on content size
                    content[i].SetLayoutPosition(position.x + UIHelper.GetXAnchor(content[i].Size.x, content[i].LayoutAnchor), position.y + UIHelper.GetYAnchor(cellSize.y - content[i].Size.y, anchor) + UIHelper.GetYAnchor(content[i].Size.y, content[i].LayoutAnchor));
                    position.x += content[i].Size.x + spacing.x;
                }
            }
        }
    }
}
