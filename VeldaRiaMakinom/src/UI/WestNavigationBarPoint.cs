using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The cardinal direction 'West'.
    /// </summary>
    [EditorSettingInfo("West", "The cardinal direction 'West'.")]
    public class WestNavigationBarPoint : BaseNavigationBarPoint
    {
        /// <summary>
        /// Creates a default instance of this point.
        /// </summary>
        public WestNavigationBarPoint()
        {
            this.content = new LanguageContentInformation("W");
        }

        /// <summary>
        /// True since this is a fixed point.
        /// </summary>
        public override bool IsFixed
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns all points that are fixed (i.e. they don't dynamically change position and don't rely on game objects at all).
        /// </summary>
        /// <typeparam name="T">The type of points created (must have a parameterless constructor).</typeparam>
        /// <param name="northOffset">The offset in degrees for point north.</param>
        /// <param name="fixedPoints">List to store the points in (already pooled).</param>
        public override void GetFixedPoint<T>(float northOffset, List<T> fixedPoints)
        {
            T point = new T();
            point.Content = this.content;
            // West is 270 degrees from north, i.e. 90 degrees counter-clockwise.
            point.PositionDegree = this.offset + northOffset + 270;
            point.IsVisible = true;
            fixedPoints.Add(point);
        }
    }
}
