using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Class that contains a color (e.g. black for fade/full white for flash).
    /// It's used to fade-in and flash the UI screen.
    /// </summary>
    public class BaseScreenFader
    {
        /// <summary>
        /// Used when fading to a new color.
        /// </summary>
        protected FadeColor fadeColor;
        /// <summary>
        /// The bounds of the screen.
        /// </summary>
        protected Rect bounds;
        /// <summary>
        /// The UI layer the fader is present on.
        /// </summary>
        protected UILayerSetting layer;

        /// <summary>
        /// Color drawn on the screen.
        /// </summary>
        protected Color color = new Color(0, 0, 0, 0);
        /// <summary>
        /// True while fading.
        /// </summary>
        protected bool fadingScreen = false;
        /// <summary>
        /// True if fading during pause.
        /// </summary>
        protected bool inPause = false;
        /// <summary>
        /// True if flashing.
        /// </summary>
        protected bool flash = false;
        /// <summary>
        /// True if reverting from the full color to the original one.
        /// </summary>
        protected bool reverting = false;

        public BaseScreenFader() { }

        /// <summary>
        /// Initialize the screen fader.
        /// </summary>
        /// <param name="layer">The layer the fader is present on.</param>
        /// <param name="defaultScreenSize">The default size of the screen.</param>
        public virtual void Init(UILayerSetting layer, Vector2 defaultScreenSize)
        {
            this.layer = layer;
            // The fader reaches 100 units past every edge. For an 800x600 default screen the rect
            // is (-100, -100, 1000, 800).
            bounds = new Rect(-100, -100, defaultScreenSize.x + 200, defaultScreenSize.y + 200);
            Clear();
        }

        /// <summary>
        /// Initialize after play has begun.
        /// </summary>
        public virtual void InitPlay() { }

        /// <summary>
        /// Clear all set data.
        /// </summary>
        public virtual void Clear()
        {
            // Only the state flags are reset here. The color stays as it is, so a new fade starts
            // from whatever is currently shown.
            fadingScreen = false;
            inPause = false;
            flash = false;
            reverting = false;
        }

        /// <summary>
        /// Called when the color is changed (directly/fading).
        /// </summary>
        protected virtual void ColorChanged() { }

        /// <summary>
        /// Fade to a new color.
        /// </summary>
        /// <param name="fcs">The fade settings used.</param>
        public virtual void FadeScreen(FadeColorSettings fcs)
        {
            // Clear comes first because it would otherwise reset the flags set below. A running
            // fade is replaced, not stacked.
            Clear();
            fadeColor = fcs.Create(FadeType.Fade, color, new SetColor((color) => { this.color = color; }), null);

            ColorChanged();

            fadingScreen = true;
            // A fade started while paused keeps running during the pause. One started while
            // unpaused stops whenever the game is paused.
            inPause = Maki.Game.Paused;
        }

        /// <summary>
        /// Flash the screen.
        /// </summary>
        /// <param name="fcs">The fade settings used.</param>
        public virtual void FlashScreen(FadeColorSettings fcs)
        {
            Clear();
            fadeColor = fcs.Create(FadeType.Flash, color, new SetColor((color) => { this.color = color; }), null);

            ColorChanged();

            fadingScreen = true;
            inPause = Maki.Game.Paused;
            flash = true;
        }

        /// <summary>
        /// Set a new color without fading.
        /// </summary>
        /// <param name="newColor">The new color.</param>
        public virtual void SetColor(Color newColor)
        {
            Clear();
            color = newColor;

            ColorChanged();
        }

        /// <summary>
        /// True while a fade or flash is running.
        /// </summary>
        public virtual bool Fading
        {
            get { return fadingScreen; }
        }

        /// <summary>
        /// Stop the fade.
        /// </summary>
        public virtual void Stop()
        {
            // Stop keeps the RGB and only sets alpha to 0, so the screen becomes clear at once
            // with no fade out.
            this.SetColor(new Color(color.r, color.g, color.b, 0));
        }

        /// <summary>
        /// Updates the fader.
        /// </summary>
        public virtual void Tick()
        {
            // Unscaled delta time is used, so the time scale doesn't affect the fade speed.
            // Pausing only stops fades that weren't started during a pause.
            if (fadingScreen && (inPause || !Maki.Game.Paused))
            {
                if (fadeColor.Tick(Time.unscaledDeltaTime))
                {
                    fadingScreen = false;
                    fadeColor = null;
                }

                ColorChanged();
            }
        }
    }
}
