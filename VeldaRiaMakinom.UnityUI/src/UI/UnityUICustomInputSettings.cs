/*
 * Holds the Unity UI prefab for a custom input; Has returns true only when that prefab source
 * actually holds an asset.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public class UnityUICustomInputSettings : BaseUICustomInputSettings
	{
		[EditorHelp("Custom Input Prefab", "Select the UI prefab that will be used to the input.\nIf none is selected, the default prefab of the UI box or the default prefab defined in the UI system settings is used.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		public override bool Has
		{
			get
			{
				return prefab.HasAsset;
			}
		}
	}
}
