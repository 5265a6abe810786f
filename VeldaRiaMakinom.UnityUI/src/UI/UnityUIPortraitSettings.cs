/*
 * Holds the prefab created for a portrait under Unity UI; it is the only field this class adds to
 * its base.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public class UnityUIPortraitSettings : BaseUIPortraitSettings
	{
		[EditorHelp("Portrait Prefab", "Select a prefab that will be created for the portrait.\nYou can use prefabs to create more complex portraits, e.g. using animated sprites.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}
}
