// Part of the stand-in for the Unity engine: asset bundles. The stand-in reads no bundle files, so a load finds nothing.

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		/// <summary>Loads a bundle from a file; the stand-in knows no bundle format and returns null.</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			return null;
		}

		/// <summary>Loads an asset by name from the bundle; none are held.</summary>
		public T LoadAsset<T>(string name) where T : Object
		{
			return null;
		}
	}
}
