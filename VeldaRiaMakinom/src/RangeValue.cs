using System;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// A range value to be retrieved from a schematic/etc.
    /// </summary>
    [Serializable]
    public class RangeValue<T> : BaseData where T : IObjectSelection, new()
    {
        /// <summary>
        /// The range value.
        /// </summary>
        [EditorHelp("Range", "The range in world units.", "")]
        public FloatValue<T> rangeValue = new FloatValue<T>(5);

        /// <summary>
        /// Ignores the distance, if X, Y or Z is true.
        /// </summary>
        [EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will " +
            "ignore the height difference.", "")]
        public AxisBool ignoreDistance = new AxisBool();

        /// <summary>
        /// The threshold of the range check.
        /// </summary>
        [EditorHelp("Threshold", "The threshold is used for a smoother range check.\nIn range is 'range - threshold', " +
            "out of range is 'range + threshold'.\nUse a negative value to invert the threshold.", "")]
        public FloatValue<T> thresholdValue = new FloatValue<T>();

        /// <summary>
        /// Constructs a new default range value.
        /// </summary>
        public RangeValue() { }

        /// <summary>
        /// Constructs a new range value.
        /// </summary>
        /// <param name="range">The range value.</param>
        public RangeValue(float range)
        {
            // Only the range is replaced; threshold and ignored axes keep their field defaults.
            rangeValue = new FloatValue<T>(range);
        }

        /// <summary>
        /// Constructs a new range value.
        /// </summary>
        /// <param name="range">The range value.</param>
        /// <param name="threshold">The range threshold.</param>
        /// <param name="ignoreXDistance">Ignore the X axis when measuring a distance.</param>
        /// <param name="ignoreYDistance">Ignore the Y axis when measuring a distance.</param>
        /// <param name="ignoreZDistance">Ignore the Z axis when measuring a distance.</param>
        public RangeValue(float range, float threshold, bool ignoreXDistance, bool ignoreYDistance,
            bool ignoreZDistance)
        {
            // Range and threshold become fixed values here; either can still be changed later to a
            // schematic-driven value.
            rangeValue = new FloatValue<T>(range);
            thresholdValue = new FloatValue<T>(threshold);
            // Each enabled axis is left out of the distance measurement. For example, y = true
            // ignores height differences.
            ignoreDistance.x = ignoreXDistance;
            ignoreDistance.y = ignoreYDistance;
            ignoreDistance.z = ignoreZDistance;
        }

        /// <summary>
        /// Retrieves the range.
        /// </summary>
        /// <param name="call">The used schematic to retrieve the range from.</param>
        /// <returns>The retrieved range.</returns>
        public Range GetRange(IDataCall call)
        {
            // Both values are evaluated on every call, so values taken from the schematic can
            // differ between calls. Following the threshold help, range 5 with threshold 1 counts
            // as in range at 4 and out of range at 6.
            return new Range(rangeValue.GetValue(call), ignoreDistance, thresholdValue.GetValue(call), false);
        }

        /// <summary>
        /// To string.
        /// </summary>
        public override string ToString()
        {
            // Only the range is shown; threshold and ignored axes are not part of the text.
            return rangeValue.ToString();
        }
    }
}
