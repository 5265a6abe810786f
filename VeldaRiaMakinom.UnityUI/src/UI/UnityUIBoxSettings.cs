/*
 * Creates the Unity UI object for a UI box setting. A box already in the handler's pool is reused
 * first. Otherwise the configured prefab is instantiated and the box component found on it is
 * initialized with the setting, a canvas and the source prefab. The second overload places the new
 * instance under a given Transform, and falls back to the first overload for any other parent.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public class UnityUIBoxSettings : BaseUIBoxSettings
    {
        [EditorHelp("UI Box Prefab", "Select the UI prefab with the 'UI Box' component that will be used.", "")]
        [EditorFoldout("Unity UI", "UI box settings for Unity UI system.", "")]
        [EditorEndFoldout]
        public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

        /// <summary>
        /// Returns null when the prefab is unset, when instantiation fails, or when the instance
        /// has no UIBoxComponent.
        /// </summary>
        public override IUIBox Create(UIBoxSetting setting)
        {
            // maybe already in cache
            Components.UIBoxComponent box = UnityUISystem.Handler.Pool.GetUIBox(setting);
            // create prefab
            if (box == null)
            {
                // The AssetSource converts implicitly to its GameObject here, so an unset source
                // turns out null.
                GameObject obj = prefab;
                if (obj != null)
                {
                    // get canvas from layer
                    Canvas canvas = UnityUISystem.Handler.GetCanvas(((AssetSource<UILayerAsset>)setting.layer).StoredAsset);
                    GameObject go = UnityWrapper.Instantiate(obj, canvas.transform);
                    if (go != null)
                    {
                        // get UI Box
                        box = go.GetComponentInChildren<Components.UIBoxComponent>();
                        if (box != null)
                        {
                            box.Init(setting, canvas, obj);
                        }
                        else
                        {
                            // An instance without a box component is destroyed at once, so no
                            // stray object is left in the scene.
                            UnityWrapper.Destroy(go);
                        }
                    }
                }
            }
            return box;
        }

        /// <summary>
        /// Each parent that is not a Transform, including null, is sent to Create(setting) and ends
        /// up on the layer canvas.
        /// </summary>
        public override IUIBox Create(UIBoxSetting setting, object parent)
        {
            Transform transform = parent as Transform;
            // we only use the transform parent, anything else won't work
            if (transform != null)
            {
                // maybe already in cache
                Components.UIBoxComponent box = UnityUISystem.Handler.Pool.GetUIBox(setting);
                // create prefab
                if (box == null)
                {
                    GameObject obj = prefab;
                    if (obj != null)
                    {
                        // get canvas from layer
                        Canvas canvas = UnityUISystem.Handler.GetCanvas(((AssetSource<UILayerAsset>)setting.layer).StoredAsset);
                        // instantiate at parent
                        GameObject go = UnityWrapper.Instantiate(obj, transform);
                        if (go != null)
                        {
                            box = go.GetComponentInChildren<Components.UIBoxComponent>();
                            if (box != null)
                            {
                                box.Init(setting, canvas, obj);
                            }
                            else
                            {
                                UnityWrapper.Destroy(go);
                            }
                        }
                    }
                }
                return box;
            }
            else
            {
                return Create(setting);
            }
        }
    }
}
