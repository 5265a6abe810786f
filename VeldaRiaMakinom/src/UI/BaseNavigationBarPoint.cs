using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The base for hud havigation bar points.
    /// </summary>
    public abstract class BaseNavigationBarPoint : BaseTypeData
    {
        /// <summary>
        /// Gets if this is a fixed point (e.g. cardinal directions) or a dynamic point relying on objects (e.g. interactions, markers).
        /// </summary>
        public abstract bool IsFixed { get; }

        /// <summary>
        /// The position in degrees added to this point.
        /// </summary>
        [EditorHelp("Offset", "The offset added to this point's position.")]
        public float offset = 0;
        /// <summary>
        /// True if the point shouldn't be moved away from the edge of the navigation bar (when out of display range).
        /// </summary>
        public virtual bool KeepAtEdge
        {
            get
            {
                // By default, points outside the display range are not held at the bar's edge.
                return false;
            }
        }
        /// <summary>
        /// The content used by this point (e.g. display name).
        /// </summary>
        [EditorFoldout("Content", "The content used to display this point."),
         EditorEndFoldout]
        public LanguageContentInformation content = new LanguageContentInformation();

        /// <summary>
        /// Returns all points that are fixed (i.e. they don't dynamically change position and don't rely on game objects at all).
        /// </summary>
        /// <typeparam name="T">The type of points created (must have a parameterless constructor).</typeparam>
        /// <param name="northOffset">The offset in degrees for point north.</param>
        /// <param name="fixedPoints">List to store the points in (already pooled).</param>
        public virtual void GetFixedPoint<T>(float northOffset, List<T> fixedPoints) where T : NavigationBarPoint, new()
        {
            /// do nothing
        }

        /// <summary>
        /// Gets all points based on objects, not fixed.
        /// </summary>
        /// <typeparam name="T">The type of points created (must have a parameterless constructor).</typeparam>
        /// <param name="points">List to store the points in.</param>
        public virtual void GetObjectPoints<T>(List<T> points) where T : NavigationBarPoint, new()
        {
            /// do nothing
        }

        /// <summary>
        /// Creates a point object for an existing game object.
        /// </summary>
        /// <typeparam name="T">The type of points created (must have a parameterless constructor).</typeparam>
        /// <param name="pointObject">The point object to create the point for.</param>
        /// <returns>The created point.</returns>
        public virtual T CreateObjectPoint<T>(object pointObject) where T : NavigationBarPoint, new()
        {
            /// do nothing
            return null;
        }

        /// <summary>
        /// Checks and updates the point (position, visibility).
        /// </summary>
        /// <param name="point">The point to check.</param>
        /// <param name="forward">The offset a point might have (e.g. a forward direction for the bar).</param>
        /// <param name="horizontalPlane">The horizontal plane used for angle calculations.</param>
        public virtual void CheckObjectPoint(NavigationBarPoint point, float forward, HorizontalPlaneType horizontalPlane)
        {
            /// do nothing
        }

        /// <summary>
        /// Registers point changed notifys to be called when points changed.
        /// </summary>
        /// <param name="index">The index of this point setting.</param>
        /// <param name="added">Call when a point was added.</param>
        /// <param name="removed">Call when a point was removed.</param>
        /// <param name="reset">Call when point might have to be reset.</param>
        public virtual void Register(int index, NavigationBarPointChanged added, NavigationBarPointChanged removed, NotifyInt reset)
        {
            /// do nothing
        }

        /// <summary>
        /// Unregisters point changed notifys.
        /// </summary>
        /// <param name="index">The index of this point setting.</param>
        /// <param name="added">Call when a point was added.</param>
        /// <param name="removed">Call when a point was removed.</param>
        /// <param name="reset">Call when point might have to be reset.</param>
        public virtual void Unregister(int index, NavigationBarPointChanged added, NavigationBarPointChanged removed, NotifyInt reset)
        {
            /// do nothing
        }
    }
}
