using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The cardinal direction 'East'.
    /// </summary>
    [EditorSettingInfo("East", "The cardinal direction 'East'.")]
    public class EastNavigationBarPoint : BaseNavigationBarPoint
    {
        /// <summary>
        /// Creates a default instance of this point.
        /// </summary>
        public EastNavigationBarPoint()
        {
            this.content = new LanguageContentInformation("E");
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
            // East is 90 degrees clockwise from north; e.g. a northOffset of 10 with an offset of
            // 0 puts E at 100.
            point.PositionDegree = this.offset + northOffset + 90;
            point.IsVisible = true;
            fixedPoints.Add(point);
        }
    }
}
