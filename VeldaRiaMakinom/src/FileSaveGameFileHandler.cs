using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Stores each save game slot as a file in 'Application.persistentDataPath', named by the save
	/// game handler (e.g. 'savegame0' for slot 0, 'savegameAUTO0' for the first auto save slot).
	/// </summary>
	[EditorSettingInfo("File", "Save games are stored as files in 'Application.persistentDataPath'.")]
	public class FileSaveGameFileHandler : BaseSaveGameFileHandler
	{
		public FileSaveGameFileHandler()
		{

		}

		/// <summary>
		/// The path of a slot's file, null without a save game handler to name it.
		/// </summary>
		/// <param name="index">The index of the save game slot.</param>
		protected virtual string GetPath(int index)
		{
			if(Maki.SaveGame == null)
			{
				return null;
			}
			return Path.Combine(Application.persistentDataPath, Maki.SaveGame.GetFileName(index));
		}

		/// <summary>
		/// Writes the data to the slot's file (UTF-8), replacing the file.
		/// </summary>
		/// <param name="index">The index of the save game slot.</param>
		/// <param name="data">The data (e.g. the XML of the save game).</param>
		public override void SaveFile(int index, string data)
		{
			string path = GetPath(index);
			if(path == null)
			{
				Debug.LogWarning("Save game " + index + " can't be saved: no save game handler.");
				return;
			}
			try
			{
				File.WriteAllText(path, data != null ? data : "", Encoding.UTF8);
			}
			catch(Exception ex)
			{
				if(ex is IOException || ex is UnauthorizedAccessException)
				{
					Debug.LogWarning("Save game file '" + path + "' could not be written: " + ex.Message);
					return;
				}
				throw;
			}
		}

		/// <summary>
		/// Reads the slot's file.
		/// </summary>
		/// <param name="index">The index of the save game slot.</param>
		/// <returns>The file's text, empty if there is no file or it can't be read.</returns>
		public override string LoadFile(int index)
		{
			string path = GetPath(index);
			if(path == null || !File.Exists(path))
			{
				return "";
			}
			try
			{
				return File.ReadAllText(path, Encoding.UTF8);
			}
			catch(Exception ex)
			{
				if(ex is IOException || ex is UnauthorizedAccessException)
				{
					Debug.LogWarning("Save game file '" + path + "' could not be read: " + ex.Message);
					return "";
				}
				throw;
			}
		}

		/// <summary>
		/// Deletes the slot's file, if there is one.
		/// </summary>
		/// <param name="index">The index of the save game slot.</param>
		public override void DeleteFile(int index)
		{
			string path = GetPath(index);
			if(path == null || !File.Exists(path))
			{
				return;
			}
			try
			{
				File.Delete(path);
			}
			catch(Exception ex)
			{
				if(ex is IOException || ex is UnauthorizedAccessException)
				{
					Debug.LogWarning("Save game file '" + path + "' could not be deleted: " + ex.Message);
					return;
				}
				throw;
			}
		}

		/// <summary>
		/// Checks if the slot's file exists.
		/// </summary>
		/// <param name="index">The index of the save game slot.</param>
		/// <returns>true if the file exists.</returns>
		public override bool FileExists(int index)
		{
			string path = GetPath(index);
			return path != null && File.Exists(path);
		}
	}
}
