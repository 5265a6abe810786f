/*
 * Base for layout settings. It holds the shared move options and acts as a factory: each
 * subclass's Create builds its matching layout for a bounds rectangle. Layouts typed on these
 * settings read useMove, moveTime and moveInterpolation from them.
 */
namespace VeldaRia.Makinom.UI
{
    public abstract class UIBaseLayoutSettings : BaseTypeData
    {
        /// <summary>
        /// Creates the layout using the set settings.
        /// </summary>
        /// <returns>The UI Layout.</returns>
        /// <param name="bounds">Bounds.</param>
        public abstract UIBaseLayout Create(UnityEngine.Rect bounds);

        [EditorHelp("Use Move", "UI boxes will be moved to their new positions.\nA UI box will not be moved when setting it to its initial position in the layout.", "")]
        [EditorFoldout("Move Settings", "Optionally move UI boxes to their new positions.", "")]
        public bool useMove = false;

        /// <summary>
        /// The editor keeps this at 0.01 seconds or more.
        /// </summary>
        [EditorHelp("Time (s)", "The time in seconds used to move.", "")]
        [EditorLimit(0.01f)]
        [EditorCondition("useMove", true)]
        public float moveTime = 0.3f;

        [EditorEndFoldout]
        [EditorEndCondition]
        [EditorAutoInit]
        public Interpolation moveInterpolation;
    }
}
