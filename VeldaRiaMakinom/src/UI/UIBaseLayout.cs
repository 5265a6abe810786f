using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// UI base layout.
    /// </summary>
    public abstract class UIBaseLayout
    {
        /// <summary>
        /// The bounds.
        /// </summary>
        protected Rect bounds;

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        /// <value>The bounds.</value>
        public virtual Rect Bounds
        {
            get {
                return bounds;
            }

            set {
                bounds = value;
            }
        }

        /// <summary>
        /// <para>Clears all content of the layout.</para>
        /// <para>Need to be overridden by class implementations. Don't forget to call the base function.</para>
        /// </summary>
        public virtual void Clear()
        {
            // Only the content list is cleared; markUpdate and derived data such as row groupings
            // stay as they are unless a subclass resets them.
            content.Clear();
        }

        /// <summary>
        /// <para>Marks the components for a placement update.</para>
        /// <para>Automatically called when adding or removing content.</para>
        /// <para>Need to be overridden by class implementations. Don't forget to call the base function.</para>
        /// </summary>
        public virtual void MarkUpdate()
        {
            // This is a counter rather than a flag; UpdatePlacement resets it to 0, so any number
            // of marks leads to one placement.
            markUpdate++;
        }

        /// <summary>
        /// <para>Content has changed (automatically called when adding or removing content).</para>
        /// <para>Need to be overridden by class implementations.</para>
        /// </summary>
        public abstract void ContentChanged();

        /// <summary>
        /// Adds a new UI system content.
        /// </summary>
        /// <param name="content">Content.</param>
        public virtual void Add(IUIBase content)
        {
            // Duplicates are ignored, so the same box appears in the layout at most once.
            if(false == this.content.Contains(content))
            {
                this.content.Add(content);
                ContentChanged();
            }
        }

        /// <summary>
        /// Removes a UI system content.
        /// </summary>
        /// <param name="content">Content.</param>
        public virtual void Remove(IUIBase content)
        {
            if(true == this.content.Contains(content))
            {
                this.content.Remove(content);
                ContentChanged();
            }
        }

        /// <summary>
        /// Changes the order of the content in this layout.
        /// </summary>
        /// <param name="content">Content.</param>
        /// <param name="index">Index.</param>
        public virtual void Reorder(IUIBase content, int index)
        {
            // An item that is not in the list gives -1, so it is inserted at the index.
            // ContentChanged is not called here, so derived grouping and placement are not
            // refreshed.
            int previousIndex = this.content.IndexOf(content);

            if(previousIndex != index)
            {
                this.content.Remove(content);

                // Indexes beyond the end append the item.
                if(index < this.content.Count)
                {
                    this.content.Insert(index, content);
                }
                else
                {
                    this.content.Add(content);
                }
            }
        }

        /// <summary>
        /// Updates the placement of UI system content.
        /// </summary>
        public abstract void UpdatePlacement();

        /// <summary>
        /// The mark update.
        /// </summary>
        protected int markUpdate = 0;

        /// <summary>
        /// The content.
        /// </summary>
        protected List<IUIBase> content = new List<IUIBase>();

        /// <summary>
        /// Gets a value indicating whether to use move items.
        /// </summary>
        /// <value><c>true</c> if use move; otherwise, <c>false</c>.</value>
        public abstract bool UseMove
        {
            get;
        }

        /// <summary>
        /// Gets the move time.
        /// </summary>
        /// <value>The move time.</value>
        public abstract float MoveTime
        {
            get;
        }

        /// <summary>
        /// Gets the move interpolation.
        /// </summary>
        /// <value>The move interpolation.</value>
        public abstract Interpolation MoveInterpolation
        {
            get;
        }
    }

    /// <summary>
    /// UI base layout with settings definition.
    /// </summary>
    public abstract class UIBaseLayout<T> : UIBaseLayout where T : UIBaseLayoutSettings
    {
        /// <summary>
        /// The settings.
        /// </summary>
        protected T settings;

        /// <summary>
        /// Gets a value indicating whether to use move items.
        /// </summary>
        /// <value><c>true</c> if use move; otherwise, <c>false</c>.</value>
        public override bool UseMove
        {
            get {
                return settings.useMove;
            }
        }

        /// <summary>
        /// Gets the move time.
        /// </summary>
        /// <value>The move time.</value>
        public override float MoveTime
        {
            get {
                return settings.moveTime;
            }
        }

        /// <summary>
        /// Gets the move interpolation.
        /// </summary>
        /// <value>The move interpolation.</value>
        public override Interpolation MoveInterpolation
        {
            get {
                return settings.moveInterpolation;
            }
        }
    }
}
