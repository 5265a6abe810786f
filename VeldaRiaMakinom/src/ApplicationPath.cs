using System.IO;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Builds paths within the application's folders (data path, persistent data path, streaming
	/// assets path, temporary cache path).
	/// </summary>
	public static class ApplicationPath
	{
		/// <summary>
		/// Gets a path within an application folder.
		/// </summary>
		/// <param name="origin">The folder the path begins in, None uses only the path.</param>
		/// <param name="path">The path within the folder.</param>
		/// <returns>The combined path.</returns>
		public static string GetPath(ApplicationPathType origin, string path)
		{
			if(path == null)
			{
				path = "";
			}
			string folder = "";
			if(ApplicationPathType.DataPath == origin)
			{
				folder = Application.dataPath;
			}
			else if(ApplicationPathType.PersistentDataPath == origin)
			{
				folder = Application.persistentDataPath;
			}
			else if(ApplicationPathType.StreamingAssetsPath == origin)
			{
				folder = Application.streamingAssetsPath;
			}
			else if(ApplicationPathType.TemporaryCachePath == origin)
			{
				folder = Application.temporaryCachePath;
			}
			return folder != "" ? Path.Combine(folder, path) : path;
		}
	}
}
