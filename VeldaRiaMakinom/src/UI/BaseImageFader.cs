using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Class that contains both the bounds and color of an image on the UI screen.
    /// The class allows the use of direct modifications, as well as animated fades.
    /// </summary>
    public class BaseImageFader
    {
        /// <summary>
        /// The bounds of the image on the UI screen.
        /// </summary>
        protected Rect bounds;
        /// <summary>
        /// The Interpolation instance used when fading the image.
        /// </summary>
        protected Interpolation.Vector2Instance interpolationPosition;
        /// <summary>
        /// The Interpolation instance used when fading the image.
        /// </summary>
        protected Interpolation.Vector2Instance interpolationSize;

        /// <summary>
        /// The UI layer for the image.
        /// </summary>
        protected UILayerSetting layer;
        /// <summary>
        /// Used when fading the image to a new color.
        /// </summary>
        protected FadeColor fadeColor;
        /// <summary>
        /// The id of the image on the layer.
        /// </summary>
        protected int id = 0;
        /// <summary>
        /// True when the image is being faded.
        /// </summary>
        protected bool isFadingBounds = false;

        /// <summary>
        /// The color used to draw the image.
        /// </summary>
        protected Color color = new Color(1, 1, 1, 1);
        /// <summary>
        /// True when the image is being faded.
        /// </summary>
        protected bool isFadingColor = false;

        /// <summary>
        /// The image registers itself on the layer under its id when it is built. The layer and id
        /// are set before that call because the call uses them.
        /// </summary>
        public BaseImageFader(UILayerSetting layer, int id, Rect bounds, Color color)
        {
            this.layer = layer;
            this.id = id;
            this.bounds = bounds;
            this.color = color;

            Maki.UI.AddImage(this.layer, this.id, this);
        }

        public virtual void Clear() { }

        /// <summary>
        /// Set the bounds of the image.
        /// </summary>
        /// <param name="bounds">The new bounds.</param>
        public virtual void SetBounds(Rect bounds)
        {
            this.bounds = bounds;
            // Setting the bounds directly cancels any running bounds fade, so the next Tick can't
            // overwrite the new value.
            isFadingBounds = false;
            interpolationPosition = null;
            interpolationSize = null;

            BoundsChanged();
        }

        /// <summary>
        /// Fade the image to a new bounds.
        /// </summary>
        /// <param name="targetBounds">The bounds to fade to.</param>
        /// <param name="interpolation">The interpolation used.</param>
        /// <param name="time">The time used (in seconds).</param>
        public virtual void FadeToBounds(Rect targetBounds, Interpolation interpolation, float time)
        {
            interpolationPosition = interpolation.CreateVector2(bounds.position, targetBounds.position, time);
            interpolationSize = interpolation.CreateVector2(bounds.size, targetBounds.size, time);
            isFadingBounds = true;
            BoundsChanged();
        }

        /// <summary>
        /// Set the position of the image.
        /// </summary>
        /// <param name="x">The new x position.</param>
        /// <param name="y">The new y position.</param>
        public virtual void SetPosition(float x, float y)
        {
            // This cancels the whole bounds fade, including any size fade, even though only the
            // position is set.
            bounds.x = x;
            bounds.y = y;
            isFadingBounds = false;
            interpolationPosition = null;
            interpolationSize = null;

            BoundsChanged();
        }

        /// <summary>
        /// Fade the image to a new position.
        /// </summary>
        /// <param name="x">The new x position.</param>
        /// <param name="y">The new y position.</param>
        /// <param name="interpolation">The interpolation used.</param>
        /// <param name="time">The time used (in seconds).</param>
        public virtual void FadeToPosition(float x, float y, Interpolation interpolation, float time)
        {
            interpolationPosition = interpolation.CreateVector2(bounds.position, new Vector2(x, y), time);
            isFadingBounds = true;

            BoundsChanged();
        }

        /// <summary>
        /// Set the size of the image.
        /// </summary>
        /// <param name="width">The new width.</param>
        /// <param name="height">The new height.</param>
        public virtual void SetSize(float width, float height)
        {
            // This also stops a running position fade, because both share isFadingBounds.
            bounds.width = width;
            bounds.height = height;
            isFadingBounds = false;
            interpolationPosition = null;
            interpolationSize = null;

            BoundsChanged();
        }

        /// <summary>
        /// Fade the image to a new size.
        /// </summary>
        /// <param name="width">The new width.</param>
        /// <param name="height">The new height.</param>
        /// <param name="interpolation">The interpolation used.</param>
        /// <param name="time">The time used (in seconds).</param>
        public virtual void FadeToSize(float width, float height, Interpolation interpolation, float time)
        {
            interpolationSize = interpolation.CreateVector2(bounds.size, new Vector2(width, height), time);
            isFadingBounds = true;

            BoundsChanged();
        }

        /// <summary>
        /// Set the color of the image.
        /// </summary>
        /// <param name="color">The new color.</param>
        public virtual void SetColor(Color color)
        {
            this.color = color;
            isFadingColor = false;

            ColorChanged();
        }

        /// <summary>
        /// Fade the image to new color.
        /// </summary>
        /// <param name="fadeColorSettings">The fade settings used.</param>
        public virtual void FadeToColor(FadeColorSettings fadeColorSettings)
        {
            // The fade writes each step back into color through the callback. Tick then only has
            // to report the change.
            fadeColor = fadeColorSettings.Create(FadeType.Fade, color, new SetColor((color) => { this.color = color; }), null);
            isFadingColor = true;

            ColorChanged();
        }

        /// <summary>
        /// Called when the color is changed (directly/fading).
        /// </summary>
        protected virtual void ColorChanged()
        {

        }

        /// <summary>
        /// Called when the bounds are changed (directly/fading).
        /// </summary>
        protected virtual void BoundsChanged()
        {

        }

        /// <summary>
        /// Update the fading.
        /// </summary>
        /// <param name="t">The time ahead.</param>
        public virtual void Tick(float t)
        {
            if (isFadingColor)
            {
                // When Tick returns true the fade is done and dropped. ColorChanged still runs
                // once more, so the final color is shown.
                if (fadeColor.Tick(t))
                {
                    isFadingColor = false;
                    fadeColor = null;
                }

                ColorChanged();
            }

            // Position and size finish on their own. Bounds fading only ends once both
            // interpolations are null. For example, a 1 second move with a 2 second resize keeps
            // ticking for 2 seconds.
            if(isFadingBounds)
            {
                if(interpolationPosition != null)
                {
                    // The finished check comes after the tick, so the final value is still applied
                    // before the interpolation is dropped.
                    bounds.position = interpolationPosition.Tick(t);

                    if(interpolationPosition.Finished)
                    {
                        interpolationPosition = null;
                    }
                }

                if(interpolationSize != null)
                {
                    bounds.size = interpolationSize.Tick(t);

                    if (interpolationSize.Finished)
                    {
                        interpolationSize = null;
                    }
                }

                if(interpolationPosition == null && interpolationSize == null)
                {
                    isFadingBounds = false;
                }

                BoundsChanged();
            }
        }
    }
}
