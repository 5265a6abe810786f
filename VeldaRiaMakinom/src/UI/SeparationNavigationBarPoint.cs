using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Displays separations between cardinal directions.
    /// </summary>
    [EditorSettingInfo("Separation", "Displays separations between cardinal directions.")]
    public class SeparationNavigationBarPoint : BaseNavigationBarPoint
    {
        /// <summary>
        /// The number of separations.
        /// </summary>
        [EditorHelp("Separations", "The number of separations between two cardinal directions.", ""),
         EditorLimit(0.0f, false)]
        public int separations = 3;

        /// <summary>
        /// Creates a default instance of this point.
        /// </summary>
        public SeparationNavigationBarPoint()
        {
            this.content = new LanguageContentInformation("|");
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
            // Splits each 90-degree quarter into separations + 1 equal parts; e.g. 3 separations
            // gives 22.5, with marks at 22.5, 45 and 67.5.
            float betweenDegree = 90.0f / (this.separations + 1);
            // Zero separations adds no points, and the cardinal directions themselves are never
            // included.
            for (int i = 1; i <= separations; i++)
            {
                //N ... E
                T point = new T();
                point.Content = this.content;
                point.PositionDegree = this.offset + northOffset + betweenDegree * i;
                point.IsVisible = true;
                fixedPoints.Add(point);
                //E ... S
                point = new T();
                point.Content = this.content;
                // Each step adds one mark to each of the four quarters, so 4 × separations points
                // are added in total.
                point.PositionDegree = this.offset + northOffset + betweenDegree * i + 90;
                point.IsVisible = true;
                fixedPoints.Add(point);
                //S ... W
                point = new T();
                point.Content = this.content;
                point.PositionDegree = this.offset + northOffset + betweenDegree * i + 180;
                point.IsVisible = true;
                fixedPoints.Add(point);
                //W ... N
                point = new T();
                point.Content = this.content;
                point.PositionDegree = this.offset + northOffset + betweenDegree * i + 270;
                point.IsVisible = true;
                fixedPoints.Add(point);
            }
        }
    }
}
