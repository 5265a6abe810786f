/*
 * Unity UI settings for an interaction HUD: a UI layer and a HUD prefab, and both CreateHUD
 * overloads delegate to UnityUIHelper.
 */
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    public class UnityUIInteractionHUDSettings : BaseUIInteractionHUDSettings
    {
        [EditorHelp("UI Layer", "Select the UI layer of this HUD.\nYou can use layers to organize displaying your dialogues, HUDs and other on-screen messages.\nHigher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\nE.g. UI layer 0 will be displayed behind UI layer 1.")]
        [EditorFoldout("Unity UI", "HUD settings for Unity UI system.", "")]
        public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();
        [EditorHelp("HUD Prefab", "Select the prefab with the 'HUD' component that will be used.")]
        [EditorEndFoldout]
        public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

        /// <summary>
        /// The layer's stored UILayerAsset is taken from the selection through an AssetSource cast
        /// and decides which canvas the HUD goes on.
        /// </summary>
        public override IHUD CreateHUD(HUDSetting settings)
        {
            return UnityUIHelper.CreateHUD(settings, prefab.StoredAsset, ((AssetSource<UILayerAsset>)layer).StoredAsset);
        }

        /// <summary>
        /// The layerless overload places the prefab under the given parent, which is reduced to a
        /// Transform or to null.
        /// </summary>
        public override object CreateHUD(object parent)
        {
            return UnityUIHelper.CreateHUD(prefab.StoredAsset, parent as Transform);
        }
    }
}
