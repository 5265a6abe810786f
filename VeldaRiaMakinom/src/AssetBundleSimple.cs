using System;
using System.IO;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Defines an asset bundle, a packaged file for use in Unity.
    /// </summary>
    [Serializable]
    public class AssetBundleSimple : BaseData
    {
        /// <summary>
        /// Defines the asset name in the asset bundle.
        /// </summary>
        [EditorHelp("Asset Name", "Define the name of the asset in the asset bundle.", "")]
        [EditorWidth(true)]
        public string assetName = "";

        /// <summary>
        /// Defines the asset bundle name.
        /// </summary>
        [EditorHelp("Asset Bundle Name", "Define the name of the asset bundle.", "")]
        [EditorWidth(true)]
        public string assetBundleName = "";

        /// <summary>
        /// Defines where the path begins.
        /// </summary>
        [EditorHelp("Path Origin", "Select where the path is located:\n- None: Only uses the defined path.\n" +
            "- Data Path: Uses 'Application.dataPath'.\n" +
            "- Persistent Data Path: Uses 'Application.persistentDataPath'.\n" +
            "- Streaming Asset Path: Uses 'Application.streamingAssetsPath', usually located at 'Assets/StreamingAssets/' in " +
            "your Unity project.\n- Temporary Cache Path: Uses 'Application.temporaryCachePath'.", "")]
        public ApplicationPathType pathOrigin = ApplicationPathType.DataPath;

        /// <summary>
        /// The additional path within the path origin.
        /// </summary>
        [EditorHelp("Path", "Define the path within the path origin.", "")]
        public string path = "";

        /// <summary>
        /// The type of loading
        /// </summary>
        [EditorHelp("Load Type", "Select the way this asset bundle will be loaded:\n" +
            "- Load From File: Uses 'AssetBundle.LoadFromFile'.\n" +
            "- Load From Memory: Uses 'AssetBundle.LoadFromMemory' after loading the bundle's data via " +
            "'File.ReadAllBytes'.", "")]
        public AssetBundleLoadType loadType = AssetBundleLoadType.LoadFromFile;

        /// <summary>
        /// Retrieves an asset from the asset bundle.
        /// </summary>
        /// <typeparam name="T">The used asset type.</typeparam>
        public T GetAsset<T>() where T : UnityEngine.Object
        {
            // The bundle file is the path built from pathOrigin and path with assetBundleName
            // appended by Path.Combine; if assetBundleName is itself a rooted path, Path.Combine
            // drops the origin part. For example, path "Bundles" and name "ui" give
            // "<origin>/Bundles/ui". The asset is then looked up by assetName through the shared
            // AssetSourceCache instance using loadType.
            return AssetSourceCache.Instance.GetFromAssetBundle<T>(Path.Combine(ApplicationPath.GetPath(pathOrigin, path),
                assetBundleName), assetName, loadType);
        }
    }
}
