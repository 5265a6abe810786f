using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Displays set navigation markers.
    /// </summary>
    [EditorSettingInfo("Navigation Marker", "Displays set navigation markers.")]
    public class NavigationMarkerNavigationBarPoint : BaseNavigationBarPoint
    {
        /// <summary>
        /// Callback called when markers change.
        /// </summary>
        protected Notify changedCallback;

        /// <summary>
        /// True if this point should stay at the edge of the navigation bar when the display range is exceeded.
        /// </summary>
        [EditorHelp("Keep At Edge", "Keep the point at the edge of the navigation bar when it's outside the display range.")]
        public bool keepAtEdge = false;
        /// <summary>
        /// The type of markers this bar point will display.
        /// </summary>
        [EditorHelp("Marker Type", "The type of markers that will be displayed.\nThis navigation element will only display navigation markers of a matching type.", ""),
         EditorWidth(true)]
        public string markerType = "";

        /// <summary>
        /// False since this is not a fixed point.
        /// </summary>
        public override bool IsFixed
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True if this point should keep it's display position but its position in degrees can't be kept.
        /// </summary>
        public override bool KeepAtEdge
        {
            get
            {
                return this.keepAtEdge;
            }
        }

        /// <summary>
        /// Gets all points based on objects, not fixed.
        /// </summary>
        /// <typeparam name="T">The type of points created (must have a parameterless constructor).</typeparam>
        /// <param name="points">List to store the points in.</param>
        public override void GetObjectPoints<T>(List<T> points)
        {
            // Only markers whose type matches markerType are listed.
            List<NavigationMarker> markers = Maki.Game.Scene.GetNavigationMarkers(markerType);
            for(int i = 0; i < markers.Count; i++)
            {
                // A marker holds either game objects or positions; each entry becomes its own
                // point.
                if(markers[i].IsGameObject == true)
                {
                    for(int n = 0; n < markers[i].Count; n++)
                    {
                        T point = new T();
                        point.PointObject = markers[i].GetGameObject(n);
                        point.Content = this.content;
                        points.Add(point);
                    }
                }
                else
                {
                    for (int n = 0; n < markers[i].Count; n++)
                    {
                        T point = new T();
                        // A position marker stores a boxed Vector3 value as the point object.
                        point.PointObject = markers[i][n];
                        point.Content = this.content;
                        points.Add(point);
                    }
                }
            }
        }

        /// <summary>
        /// Checks and updates the point (position, visibility).
        /// </summary>
        /// <param name="point">The point to check.</param>
        /// <param name="forward">The offset a point might have (e.g. a forward direction for the bar).</param>
        /// <param name="horizontalPlane">The horizontal plane used for angle calculations.</param>
        public override void CheckObjectPoint(NavigationBarPoint point, float forward, HorizontalPlaneType horizontalPlane)
        {
            // A destroyed or missing game object, or an object of another type, ends in the hidden
            // branch.
            GameObject gameObject = point.PointObject as GameObject;
            if (gameObject != null)
            {
                point.PositionDegree = offset + forward + VectorHelper.HorizontalAngle(
                    Maki.Game.Player.GameObject.transform,
                    gameObject.transform.position, horizontalPlane);
                point.IsVisible = true;
            }
            else if(point.PointObject is Vector3)
            {
                Vector3 position = (Vector3)point.PointObject;
                point.PositionDegree = offset + forward + VectorHelper.HorizontalAngle(
                    Maki.Game.Player.GameObject.transform,
                    position, horizontalPlane);
                point.IsVisible = true;
            }
            else
            {
                point.IsVisible = false;
            }
        }

        /// <summary>
        /// Registers point changed notifys to be called when points changed.
        /// </summary>
        /// <param name="index">The index of this point setting.</param>
        /// <param name="added">Call when a point was added.</param>
        /// <param name="removed">Call when a point was removed.</param>
        /// <param name="reset">Call when point might have to be reset.</param>
        public override void Register(int index, NavigationBarPointChanged added, NavigationBarPointChanged removed, NotifyInt reset)
        {
            // Marker changes trigger a reset of this setting's points; added and removed are not
            // used.
            if(reset != null)
            {
                this.changedCallback = delegate ()
                {
                    reset(index);
                };
                Maki.Game.Scene.NavigationMarkerChanged += this.changedCallback;
            }
        }

        /// <summary>
        /// Unregisters point changed notifys.
        /// </summary>
        /// <param name="index">The index of this point setting.</param>
        /// <param name="added">Call when a point was added.</param>
        /// <param name="removed">Call when a point was removed.</param>
        /// <param name="reset">Call when point might have to be reset.</param>
        public override void Unregister(int index, NavigationBarPointChanged added, NavigationBarPointChanged removed, NotifyInt reset)
        {
            if (this.changedCallback != null)
            {
                Maki.Game.Scene.NavigationMarkerChanged -= this.changedCallback;
                this.changedCallback = null;
            }
        }
    }
}
