using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Keeps the asset bundles that were loaded, so that each bundle file is loaded once.
	/// </summary>
	public class AssetSourceCache
	{
		private static AssetSourceCache instance;

		private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

		/// <summary>
		/// The cache's instance.
		/// </summary>
		public static AssetSourceCache Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new AssetSourceCache();
				}
				return instance;
			}
		}

		/// <summary>
		/// Gets an asset from an asset bundle, loading the bundle first if it isn't loaded yet.
		/// </summary>
		/// <param name="path">The path of the asset bundle file.</param>
		/// <param name="assetName">The name of the asset in the bundle.</param>
		/// <param name="loadType">How the bundle is loaded.</param>
		/// <returns>The asset, or null if the bundle or the asset isn't found.</returns>
		public T GetFromAssetBundle<T>(string path, string assetName, AssetBundleLoadType loadType) where T : Object
		{
			AssetBundle bundle;
			if(!this.bundles.TryGetValue(path, out bundle) || bundle == null)
			{
				bundle = AssetBundle.LoadFromFile(path);
				if(bundle == null)
				{
					Debug.LogWarning("Asset bundle not found: " + path);
					return null;
				}
				this.bundles[path] = bundle;
			}
			return bundle.LoadAsset<T>(assetName);
		}
	}
}
