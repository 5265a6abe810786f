/*
 * Unity UI settings for a tooltip HUD: a UI layer and a prefab, both passed to
 * UnityUIHelper.CreateHUD.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public class UnityUITooltipHUDSettings : BaseUITooltipHUDSettings
	{
		[EditorHelp("UI Layer", "Select the UI layer of this HUD.\nYou can use layers to organize displaying your dialogues, HUDs and other on-screen messages.\nHigher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\nE.g. UI layer 0 will be displayed behind UI layer 1.")]
		[EditorFoldout("Unity UI", "HUD settings for Unity UI system.")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

		[EditorHelp("HUD Prefab", "Select the prefab with the 'HUD' component that will be used.")]
		[EditorEndFoldout]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		/// <summary>
		/// Hands the HUD settings over with the stored prefab and layer assets.
		/// </summary>
		public override IHUD CreateHUD(HUDSetting settings)
		{
			return UnityUIHelper.CreateHUD(settings, prefab.StoredAsset, layer.StoredAsset);
		}

		/// <summary>
		/// Places the prefab under a parent instead of a layer. A parent that is not a Transform
		/// becomes null through the as conversion.
		/// </summary>
		public override object CreateHUD(object parent)
		{
			return UnityUIHelper.CreateHUD(prefab.StoredAsset, parent as Transform);
		}
	}
}
