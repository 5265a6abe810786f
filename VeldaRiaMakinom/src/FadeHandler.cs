using VeldaRia.Makinom.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Runs float and colour fades keyed by their field source. Each source holds at most one fade
    /// of each kind.
    /// </summary>
    public class FadeHandler
    {

        /// <summary>
        /// Contains active float fades with source as key.
        /// </summary>
        protected Dictionary<FieldSource, FadeFloat> floatFading = new Dictionary<FieldSource, FadeFloat>();
        /// <summary>
        /// List of dead float fading sources, updated in <see cref="Tick"/>.
        /// </summary>
        protected List<FieldSource> removeFloat = new List<FieldSource>();

        /// <summary>
        /// Contains active color fades with source as key.
        /// </summary>
        protected Dictionary<FieldSource, FadeColor> colorFading = new Dictionary<FieldSource, FadeColor>();
        /// <summary>
        /// List of dead color fading sources, updated in <see cref="Tick"/>.
        /// </summary>
        protected List<FieldSource> removeColor = new List<FieldSource>();

        public FadeHandler()
        {
            Clear();
        }
        public virtual void Clear()
        {
            if (floatFading.Count > 0) floatFading.Clear();
            if (colorFading.Count > 0) colorFading.Clear();
        }

        /// <summary>
        /// Adds a float fade for <paramref name="source"/> to this handler.
        /// </summary>
        public virtual void AddFloat(FieldSource source, FadeFloat fader)
        {
            // The indexer replaces any running fade for the same source instead of throwing on a
            // duplicate key.
            floatFading[source] = fader;
        }
        /// <summary>
        /// Removes a float fade of <paramref name="source"/> from this handler.
        /// </summary>
        public virtual void RemoveFloat(FieldSource source)
        {
            if (floatFading.ContainsKey(source)) floatFading.Remove(source);
        }
        /// <summary>
        /// Adds a color fade for <paramref name="source"/> to this handler.
        /// </summary>
        public virtual void AddColor(FieldSource source, FadeColor fader)
        {
            colorFading[source] = fader;
        }
        /// <summary>
        /// Removes a color fade of <paramref name="source"/> from this handler.
        /// </summary>
        public virtual void RemoveColor(FieldSource source, bool reset)
        {
            FadeColor color;
            if (colorFading.TryGetValue(source, out color))
            {
                // Optionally resets the colour before the fade is dropped.
                if (reset) color.Reset();
                colorFading.Remove(source);
            }
        }

        /// <summary>
        /// Updates float and color fadings.
        /// </summary>
        public virtual void Tick()
        {
            // float
            if (floatFading.Count > 0)
            {
                // ticks
                foreach (KeyValuePair<FieldSource, FadeFloat> pair in floatFading)
                {
                    // Paused fades are skipped unless they run in pause. Dead sources and finished
                    // fades are collected here and removed after the loop, because a dictionary
                    // cannot change while it is enumerated.
                    if ((pair.Value.InPause || Maki.Game.Paused == false) && ((pair.Key.IsAlive() == false) || pair.Value.Tick()))
                    {
                        removeFloat.Add(pair.Key);
                    }
                }
                // remove
                for (int i = 0; i < removeFloat.Count; i++) floatFading.Remove(removeFloat[i]);
                removeFloat.Clear();
            }
            // color
            if (colorFading.Count > 0)
            {
                // ticks
                foreach (KeyValuePair<FieldSource, FadeColor> pair in colorFading)
                {
                    // Same rule for colour fades: skip when paused unless InPause is set, and
                    // remove dead or finished entries after the loop.
                    if ((pair.Value.InPause || Maki.Game.Paused == false) && ((pair.Key.IsAlive() == false) || pair.Value.Tick()))
                    {
                        removeColor.Add(pair.Key);
                    }
                }
                // remove
                for (int i = 0; i < removeColor.Count; i++) colorFading.Remove(removeColor[i]);
                removeColor.Clear();
            }
        }
    }
}
