using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Asset bundles that are loaded when the game starts, so later asset lookups in them are
	/// served from the asset source cache.
	/// </summary>
	public class AssetSettings : BaseData
	{
		[EditorArray("Add Asset Bundle", "Adds an asset bundle that will be loaded when the game starts.", "",
			"Remove", "Removes this asset bundle.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[] { "Asset Bundle", "The asset bundle and one of its assets that will be loaded.", "" })]
		public AssetBundleSimple[] assetBundle = new AssetBundleSimple[0];

		public AssetSettings()
		{
		}

		/// <summary>
		/// Loads each defined asset bundle by requesting its asset; entries without a bundle name
		/// are skipped.
		/// </summary>
		public void LoadAssetBundles()
		{
			for(int i = 0; i < assetBundle.Length; i++)
			{
				if(assetBundle[i] != null && assetBundle[i].assetBundleName != "")
				{
					assetBundle[i].GetAsset<Object>();
				}
			}
		}
	}
}
