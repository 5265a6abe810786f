/*
 * Draws a horizontal compass-style bar. Each configured navigation point setting yields a list of
 * points with a degree position, and each point gets a UI instance from its prefab whose x
 * position tracks that degree relative to the current facing. Init builds the lists and registers
 * PointAdded, PointRemoved and PointReset with each setting by index. Added and removed points
 * create or release instances, while resets are queued and performed at the start of the next
 * Update that runs with a player. Released instances go to a per-prefab pool that CreatePoint
 * reuses, and Update positions the visible instances and toggles their active state.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
    /*
     * HUD Navigation Bar component
    */
    /// <summary>
    /// HUD Navigation Bar component
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/HUD Navigation Bar")]
    public class HUDNavigationBarComponent : SerializedBehaviour<HUDNavigationBarComponent.Settings>
    {
        #region Settings
        [System.Serializable]
        public class Settings : BaseData
        {
            #region Navigation Points

            [EditorInfo(allowSceneObjects = true), EditorFoldout("Navigation Points", "Define what will be displayed by this navigation bar."), EditorHelp("Point Parent", "Select the game object that point prefabs will be parented to.")]
            public RectTransform pointParent;
            #endregion

            #region Navigation
            /// <summary>
            /// Also divides the parent width in Update to give pixels per degree, and half of it
            /// marks each side of the visible window.
            /// </summary>
            [EditorFoldout("Navigation Bar Settings", ""), EditorHelp("Display Range", "The range in degree the navigation bar will display (0-360).\nE.g. 180 will display navigation information of 90° to the left and 90° to the right."), EditorLimit(0, 360)]
            public float displayRange = 90f;
            /// <summary>
            /// Passed only to fixed point settings when their points are built or reset.
            /// </summary>
            [EditorHelp("North Offset", "The offset in degree added to the cardinal direction 'North'.\nNorth is located at rotation Y=0."), EditorLimit(-180, 180)]
            public float northOffset = 0f;
            /// <summary>
            /// Added to the facing angle in every case, including when neither player nor camera
            /// supplies a rotation.
            /// </summary>
            [EditorHelp("Forward Offset", "The offset in degree added to the forward angle."), EditorLimit(-180, 180)]
            public float forwardOffset = 0f;
            /// <summary>
            /// When disabled and no camera is set, only the forward offset defines the facing.
            /// </summary>
            [EditorHelp("From Player", "The navigation uses the player's looking direction to display information.\nIf disabled, the camera's looking direction is used.")]
            public bool fromPlayer = false;
            #endregion

            #region Horizontal Plane
            [EditorSeparator, EditorEndFoldout]
            public HorizontalPlaneOverride horizontalPlane = new HorizontalPlaneOverride();
            #endregion

            #region Points
            [EditorEndFoldout, EditorArray("Add Navigation Point", "Adds a navigation point.\nNavigation points are used to display cardinal directions, interactions and other fixed or mobile points.", "", "Remove", "Removes this navigation point.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Navigation Point", "Select the type and content of navigation point that will be displayed.\nNavigation points are used to display cardinal directions, interactions and other fixed or mobile points.", "" })]
            public UnityUINavigationBarPointSetting[] point = new UnityUINavigationBarPointSetting[0];
            #endregion
        }
        #endregion

        #region Functions
        protected virtual void Start()
        {
            Init();
        }

        protected virtual void OnDestroy()
        {
            Unregister();
        }

        protected virtual void Init()
        {
            // The resolved parent is cached because Update reads its width every frame.
            pointParent = settings.pointParent != null ? settings.pointParent : GetComponent<RectTransform>();

            for (int p = 0; p < settings.point.Length; p++)
            {
                List<UnityUINavigationBarPoint> uiPoints = new List<UnityUINavigationBarPoint>();

                // Fixed settings produce their points from the north offset; the others collect
                // points for existing objects.
                if (settings.point[p].settings.IsFixed)
                    settings.point[p].settings.GetFixedPoint<UnityUINavigationBarPoint>(settings.northOffset, uiPoints);
                else
                    settings.point[p].settings.GetObjectPoints(uiPoints);

                // Points are still kept without a prefab; they just have no UI instance and are
                // skipped in Update.
                if (settings.point[p].prefab != null)
                {
                    for (int i = 0; i < uiPoints.Count; i++)
                        CreatePoint(settings.point[p].prefab, uiPoints[i]);
                }

                // Keyed by the setting instance itself, which Update and the callbacks use to find
                // the list again.
                points.Add(settings.point[p], uiPoints);
            }
            Register();
        }

        protected virtual void CreatePoint(GameObject prefab, UnityUINavigationBarPoint point)
        {
            RectTransform rect = null;
            // A pooled instance for the same prefab is tried first. A pooled instance destroyed in
            // the meantime compares equal to null under Unity's object equality, so a new one is
            // made instead.
            if (pool.TryGetValue(prefab, out Queue<RectTransform> queue) && queue.Count > 0)
                rect = queue.Dequeue();
            if (rect == null)
            {
                GameObject go = UnityWrapper.Instantiate(prefab, settings.pointParent != null ? settings.pointParent : transform);
                // The first RectTransform found, including the root's own, becomes the point's UI;
                // if the prefab has none, the instance is destroyed and the point stays without
                // UI.
                rect = go.GetComponentInChildren<RectTransform>();
                if (rect == null)
                    Destroy(go);
            }
            if (rect != null)
            {
                // Starts hidden; Update activates it once the point falls into the visible window.
                rect.gameObject.SetActive(false);
                point.RectTransform = rect;
                // Inactive children are included because the instance was just deactivated; a
                // content provider found there shows the point as its user.
                HUDContentProviderComponent content = rect.GetComponentInChildren<HUDContentProviderComponent>(true);
                if (content != null)
                    content.User = point;
            }
        }

        public virtual void PointAdded(int index, object pointObject)
        {
            // Indexes outside the setting array are ignored, and a missing list is created on
            // demand.
            if (index >= 0 && index < settings.point.Length)
            {
                if (!points.TryGetValue(settings.point[index], out List<UnityUINavigationBarPoint> uiPoints))
                {
                    uiPoints = new List<UnityUINavigationBarPoint>();
                    points.Add(settings.point[index], uiPoints);
                }
                // The setting decides whether the object becomes a point; a null result means
                // nothing is stored or shown.
                var uiPoint = settings.point[index].settings.CreateObjectPoint<UnityUINavigationBarPoint>(pointObject);
                if (uiPoint != null)
                {
                    uiPoints.Add(uiPoint);

                    if (settings.point[index].prefab != null)
                        CreatePoint(settings.point[index].prefab, uiPoint);
                }
            }
        }

        public virtual void PointRemoved(int index, object pointObject)
        {
            if (index >= 0 && index < settings.point.Length)
            {
                if (points.TryGetValue(settings.point[index], out List<UnityUINavigationBarPoint> uiPoints))
                {
                    for (int p = 0; p < uiPoints.Count; p++)
                    {
                        // Matches by reference and handles only the first match, returning right
                        // after removing it.
                        if (uiPoints[p].PointObject == pointObject)
                        {
                            if (uiPoints[p].RectTransform != null)
                            {
                                if (settings.point[index].prefab != null)
                                {
                                    if (!pool.TryGetValue(settings.point[index].prefab, out Queue<RectTransform> queue))
                                    {
                                        queue = new Queue<RectTransform>();
                                        pool.Add(settings.point[index].prefab, queue);
                                    }

                                    // Clearing the content user before pooling runs its user
                                    // change path, which drops subscriptions tied to the removed
                                    // object.
                                    uiPoints[p].RectTransform.gameObject.SetActive(false);
                                    HUDContentProviderComponent content = uiPoints[p].RectTransform.GetComponentInChildren<HUDContentProviderComponent>(true);
                                    if (content != null)
                                        content.User = null;

                                    queue.Enqueue(uiPoints[p].RectTransform);
                                }
                                else
                                    UnityWrapper.Destroy(uiPoints[p].RectTransform.gameObject);
                            }
                            uiPoints.RemoveAt(p);
                            return;
                        }
                    }
                }
            }
        }

        public virtual void PointReset(int index)
        {
            // Resets are only queued here, without duplicates, so several reset calls for one
            // index cause a single rebuild in the next Update.
            if(!resetIndexes.Contains(index))
                resetIndexes.Add(index);
        }

        /// <summary>
        /// Returns all current UI instances to the pool or destroys them, then rebuilds the list
        /// from the fixed or object points.
        /// </summary>
        protected virtual void DoPointReset(int index)
        {
            if (index >= 0 && index < settings.point.Length)
            {
                if (!points.TryGetValue(settings.point[index], out List<UnityUINavigationBarPoint> uiPoints))
                {
                    uiPoints = new List<UnityUINavigationBarPoint>();
                    points.Add(settings.point[index], uiPoints);
                }

                for (int i = 0; i < uiPoints.Count; i++)
                {
                    if (uiPoints[i].RectTransform != null)
                    {
                        if (settings.point[index].prefab != null)
                        {
                            if (!pool.TryGetValue(settings.point[index].prefab, out Queue<RectTransform> queue))
                            {
                                queue = new Queue<RectTransform>();
                                pool.Add(settings.point[index].prefab, queue);
                            }

                            uiPoints[i].RectTransform.gameObject.SetActive(false);
                            HUDContentProviderComponent content = uiPoints[i].RectTransform.GetComponentInChildren<HUDContentProviderComponent>(true);
                            if (content != null)
                                content.User = null;

                            queue.Enqueue(uiPoints[i].RectTransform);
                        }
                        else
                            UnityWrapper.Destroy(uiPoints[i].RectTransform.gameObject);
                    }
                }
                uiPoints.Clear();

                // Fixed settings rebuild from their fixed point; others from object points.
                if (settings.point[index].settings.IsFixed)
                    settings.point[index].settings.GetFixedPoint<UnityUINavigationBarPoint>(settings.northOffset, uiPoints);
                else
                    settings.point[index].settings.GetObjectPoints(uiPoints);

                // New instances come from the pool first, so a reset of a prefab-backed setting
                // can reuse the instances it has just released.
                if (settings.point[index].prefab != null)
                {
                    for (int i = 0; i < uiPoints.Count; i++)
                        CreatePoint(settings.point[index].prefab, uiPoints[i]);
                }
            }
        }

        protected virtual void Register()
        {
            if (!registered)
            {
                registered = true;
                // Each setting receives its own index, so the callbacks can find the matching
                // setting and list.
                for (int p = 0; p < settings.point.Length; p++)
                    settings.point[p].settings.Register(p, PointAdded, PointRemoved, PointReset);
            }
        }

        protected virtual void Unregister()
        {
            if (registered)
            {
                registered = false;
                // The same index and callbacks are passed, so the setting can match them with what
                // Register added.
                for (int p = 0; p < settings.point.Length; p++)
                    settings.point[p].settings.Unregister(p, PointAdded, PointRemoved, PointReset);
            }
        }
        #endregion

        #region Update
        protected virtual void Update()
        {
            // Nothing is reset or moved until a player exists, since both facing modes read the
            // player's rotation.
            if (Maki.Game.Player.GameObject != null)
            {
                if (resetIndexes.Count > 0)
                {
                    // Queued resets run before positioning, so rebuilt points are placed in this
                    // same frame.
                    for (int i = 0; i < resetIndexes.Count; i++)
                        DoPointReset(resetIndexes[i]);
                    resetIndexes.Clear();
                }

                Transform target = null;

                // forward is the centre of the visible window; range is the angle handed to object
                // points.
                float forward = settings.forwardOffset;
                float range = forward;
                float displayMaxDegree = settings.displayRange / 2f;
                float displayMinDegree = -displayMaxDegree;
                float cameraRotation = 0;

                if (settings.fromPlayer)
                {
                    target = Maki.Game.Player.GameObject.transform;
                    forward = settings.forwardOffset + Maki.Game.Player.GameObject.transform.eulerAngles.y;
                    range = forward;
                }
                else
                {
                    // With a camera, the window centres on the camera's yaw, while range subtracts
                    // the camera-player difference and ends up as the forward offset plus the
                    // player's yaw. For example, offset 0, camera yaw 30 and player yaw 10 give
                    // forward 30, cameraRotation 20 and range 10.
                    if (Maki.Game.Camera != null)
                    {
                        target = Maki.Game.Camera.transform;
                        forward = settings.forwardOffset + Maki.Game.Camera.transform.eulerAngles.y;
                        cameraRotation = target.eulerAngles.y - Maki.Game.Player.GameObject.transform.eulerAngles.y;
                        range = forward - cameraRotation;
                    }
                }

                // The window becomes absolute degrees; for example, display range 90 and forward
                // 30 give a window from -15 to 75.
                displayMaxDegree += forward;
                displayMinDegree += forward;

                // Pixels per degree; for example, a parent 900 wide with a display range of 90
                // moves a point 10 units from centre per degree.
                float factor = pointParent.rect.width / settings.displayRange;

                foreach (var item in settings.point)
                {
                    if (points.TryGetValue(item, out List<UnityUINavigationBarPoint> uiPoints))
                    {
                        // Fixed points never use keep-at-edge, so CheckDegreeVisible never changes
                        // their stored degree.
                        if (item.settings.IsFixed)
                        {
                            for (int i = 0; i < uiPoints.Count; i++)
                            {
                                if (uiPoints[i].RectTransform != null)
                                {
                                    if (uiPoints[i].IsVisible && CheckDegreeVisible(uiPoints[i], displayMinDegree, displayMaxDegree, false, 0))
                                    {
                                        // The offset from the facing, normalized by
                                        // ValueHelper.SecureRotation2, sets x; y keeps whatever
                                        // the instance already had.
                                        float degree = uiPoints[i].PositionDegree - forward;
                                        ValueHelper.SecureRotation2(ref degree);
                                        uiPoints[i].RectTransform.anchoredPosition = new Vector2(degree * factor, uiPoints[i].RectTransform.anchoredPosition.y);

                                        // The active state is changed only when it differs, which
                                        // avoids a SetActive call on every frame.
                                        if (!uiPoints[i].RectTransform.gameObject.activeSelf)
                                            uiPoints[i].RectTransform.gameObject.SetActive(true);
                                    }
                                    else if (uiPoints[i].RectTransform.gameObject.activeSelf)
                                        uiPoints[i].RectTransform.gameObject.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < uiPoints.Count; i++)
                            {
                                if (uiPoints[i].RectTransform != null)
                                {
                                    // Object points are updated from the range angle and the
                                    // horizontal plane type before their visibility is checked.
                                    item.settings.CheckObjectPoint(uiPoints[i], range, (HorizontalPlaneType)settings.horizontalPlane);

                                    // Keep-at-edge points outside the window are pinned to its
                                    // edge by CheckDegreeVisible and stay shown.
                                    if (uiPoints[i].IsVisible && CheckDegreeVisible(uiPoints[i], displayMinDegree, displayMaxDegree, item.settings.KeepAtEdge, forward))
                                    {
                                        float degree = uiPoints[i].PositionDegree - forward;
                                        ValueHelper.SecureRotation2(ref degree);
                                        uiPoints[i].RectTransform.anchoredPosition = new Vector2(degree * factor, uiPoints[i].RectTransform.anchoredPosition.y);

                                        if (!uiPoints[i].RectTransform.gameObject.activeSelf)
                                            uiPoints[i].RectTransform.gameObject.SetActive(true);
                                    }
                                    else if (uiPoints[i].RectTransform.gameObject.activeSelf)
                                        uiPoints[i].RectTransform.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A point is visible if its degree, or that degree plus or minus 360, lies in the window,
        /// which covers windows that cross 0 or 360. For example, a window from -15 to 75 shows a
        /// point at 350, because 350 - 360 = -10.
        /// </summary>
        protected bool CheckDegreeVisible(UnityUINavigationBarPoint point, float leftEnd, float rightEnd, bool keepAtEdge, float correction)
        {
            if ((point.PositionDegree >= leftEnd && point.PositionDegree <= rightEnd) ||
                (point.PositionDegree + 360 >= leftEnd && point.PositionDegree + 360 <= rightEnd) ||
                (point.PositionDegree - 360 >= leftEnd && point.PositionDegree - 360 <= rightEnd))
                return true;
            else if (keepAtEdge)
            {
                // With keep-at-edge, the point's degree relative to the correction is compared
                // with the window's left end relative to it. Points below it move to the left end,
                // all others to the right end, and the new degree is written into the point.
                float degree = point.PositionDegree - correction;
                ValueHelper.SecureRotation2(ref degree);
                if (degree < leftEnd - correction)
                    point.PositionDegree = leftEnd;
                else
                    point.PositionDegree = rightEnd;

                return true;
            }
            else
                return false;
        }
        #endregion

        #region Properties
        protected RectTransform pointParent;
        /// <summary>
        /// One list of points per setting instance, filled in Init and changed by the callbacks and
        /// resets.
        /// </summary>
        protected Dictionary<UnityUINavigationBarPointSetting, List<UnityUINavigationBarPoint>> points = new Dictionary<UnityUINavigationBarPointSetting, List<UnityUINavigationBarPoint>>();
        /// <summary>
        /// Released UI instances waiting for reuse, grouped by the prefab they came from.
        /// </summary>
        protected Dictionary<GameObject, Queue<RectTransform>> pool = new Dictionary<GameObject, Queue<RectTransform>>();
        /// <summary>
        /// Setting indexes waiting for DoPointReset in Update, held without duplicates.
        /// </summary>
        protected List<int> resetIndexes = new List<int>();
        protected bool registered = false;
        #endregion
    }
}
