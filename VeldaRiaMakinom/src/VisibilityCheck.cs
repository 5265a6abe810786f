/*
 * Decides whether a renderer, game object or selectable object counts as visible, using one of
 * three methods chosen in the project settings. The static IsVisible overloads cache the settings
 * from Maki.GameSettings.visibilityCheck on first use and forward to the matching CheckVisibility.
 * ClearInstance drops that cache so the next call reads the settings again. Each check gives false
 * for a null target, a missing Maki.Game.Camera in the camera-based methods, or a missing renderer
 * where one is needed.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom
{
    public class VisibilityCheck : BaseData
    {
        /// <summary>
        /// Set only while null and never compared with the current settings, so a new settings
        /// object takes effect only after ClearInstance.
        /// </summary>
        private static VisibilityCheck instance = null;

        [EditorHelp("Visibility Check", "Select how visibility will be checked:\n- Renderer Is Visible: Checks if the renderer is visible by any camera ('Renderer.isVisible').\n- Camera Viewport: Checks if the renderer's position is within the main camera's viewport ('Camera.WorldToViewportPoint').\n- Frustum Planes: Checks if the renderer's bounds are within the frustum planes of the main camera ('GeometryUtility.CalculateFrustumPlanes')", "")]
        public VisibilityCheckType type = VisibilityCheckType.CameraViewport;

        /// <summary>
        /// With padding (0.1, 0.1, 0) a point passes for x and y from -0.1 to 1.1 and a z of 0 or
        /// more. Padding (-0.1, -0.1, 0) narrows x and y to 0.1 to 0.9.
        /// </summary>
        [EditorHelp("Viewport Padding", "Define the padding that will be added to viewport checks.\nPositive values will expand the viewport, negative values will contract the viewport.\nA viewport position is visible if the x and y axes is between 0 and 1 and the z axis is 0 or greater.", "")]
        [EditorCondition("type", VisibilityCheckType.CameraViewport)]
        [EditorEndCondition]
        public Vector3 viewportPadding = Vector3.zero;

        public static void ClearInstance()
        {
            instance = null;
        }

        public static bool IsVisible(Renderer renderer)
        {
            if (instance == null)
                instance = Maki.GameSettings.visibilityCheck;

            return instance.CheckVisibility(renderer);
        }

        public bool CheckVisibility(Renderer renderer)
        {
            if (renderer != null)
            {
                // isVisible is true if any camera renders it, shadow casting included, so this
                // method needs no Maki.Game.Camera.
                if(type == VisibilityCheckType.RendererIsVisible)
                    return renderer.isVisible;
                else if(type == VisibilityCheckType.CameraViewport)
                {
                    if(Maki.Game.Camera != null)
                    {
                        // Only the transform's position is tested, not the bounds, so an object
                        // whose pivot is off screen fails even if part of it shows. Viewport z is
                        // the distance in front of the camera in world units, so z padding is in
                        // world units too.
                        Vector3 viewportPosition = Maki.Game.Camera.WorldToViewportPoint(renderer.transform.position);
                        return viewportPosition.x >= (0f - viewportPadding.x)
                            && viewportPosition.x <= (1f + viewportPadding.x)
                            && viewportPosition.y >= (0f - viewportPadding.y)
                            && viewportPosition.y <= (1f + viewportPadding.y)
                            && viewportPosition.z >= (0f - viewportPadding.z);
                    }
                }
                else if(type == VisibilityCheckType.FrustumPlanes)
                {
                    if(Maki.Game.Camera != null)
                    {
                        Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(Maki.Game.Camera);
                        // Bounds that lie inside or cross the six frustum planes both count as
                        // visible.
                        return GeometryUtility.TestPlanesAABB(frustumPlanes, renderer.bounds);
                    }
                }
            }

            // Reached for a null renderer, a missing camera, or a type value that none of the
            // branches handles.
            return false;
        }

        public static bool IsVisible(GameObject gameObject)
        {
            if (instance == null)
                instance = Maki.GameSettings.visibilityCheck;

            return instance.CheckVisibility(gameObject);
        }

        public bool CheckVisibility(GameObject gameObject)
        {
            if (gameObject != null)
            {
                if (type == VisibilityCheckType.RendererIsVisible)
                {
                    // GetComponentInChildren checks the object itself and then its children, and
                    // only the first Renderer found decides.
                    Renderer renderer = gameObject.GetComponentInChildren<Renderer>();
                    return renderer != null ? renderer.isVisible : false;
                }
                else if (type == VisibilityCheckType.CameraViewport)
                {
                    if (Maki.Game.Camera != null)
                    {
                        // Uses the game object's own position, so no renderer is needed for this
                        // method.
                        Vector3 viewportPosition = Maki.Game.Camera.WorldToViewportPoint(gameObject.transform.position);
                        return viewportPosition.x >= (0f - viewportPadding.x)
                            && viewportPosition.x <= (1f + viewportPadding.x)
                            && viewportPosition.y >= (0f - viewportPadding.y)
                            && viewportPosition.y <= (1f + viewportPadding.y)
                            && viewportPosition.z >= (0f - viewportPadding.z);
                    }
                }
                else if (type == VisibilityCheckType.FrustumPlanes)
                {
                    if (Maki.Game.Camera != null)
                    {
                        // Only the first renderer's bounds are tested, so other renderers deeper
                        // in the hierarchy do not count.
                        Renderer renderer = gameObject.GetComponentInChildren<Renderer>();
                        if (renderer != null)
                        {
                            Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(Maki.Game.Camera);
                            return GeometryUtility.TestPlanesAABB(frustumPlanes, renderer.bounds);
                        }
                    }
                }
            }

            return false;
        }

        public static bool IsVisible(SelectableObject selectable)
        {
            if (instance == null)
                instance = Maki.GameSettings.visibilityCheck;

            return instance.CheckVisibility(selectable);
        }

        public bool CheckVisibility(SelectableObject selectable)
        {
            if (selectable != null)
            {
                if (type == VisibilityCheckType.RendererIsVisible)
                {
                    // Uses the selectable's Renderer property instead of a component search.
                    return selectable.Renderer != null ? selectable.Renderer.isVisible : false;
                }
                else if (type == VisibilityCheckType.CameraViewport)
                {
                    if (Maki.Game.Camera != null)
                    {
                        // Tests the selectable's transform position with the same padding rule as
                        // the other viewport checks.
                        Vector3 viewportPosition = Maki.Game.Camera.WorldToViewportPoint(selectable.transform.position);
                        return viewportPosition.x >= (0f - viewportPadding.x)
                            && viewportPosition.x <= (1f + viewportPadding.x)
                            && viewportPosition.y >= (0f - viewportPadding.y)
                            && viewportPosition.y <= (1f + viewportPadding.y)
                            && viewportPosition.z >= (0f - viewportPadding.z);
                    }
                }
                else if (type == VisibilityCheckType.FrustumPlanes)
                {
                    // The frustum test needs both the camera and a renderer; without either the
                    // method returns false.
                    if (Maki.Game.Camera != null && selectable.Renderer != null)
                    {
                        Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(Maki.Game.Camera);
                        return GeometryUtility.TestPlanesAABB(frustumPlanes, selectable.Renderer.bounds);
                    }
                }
            }

            return false;
        }
    }
}
