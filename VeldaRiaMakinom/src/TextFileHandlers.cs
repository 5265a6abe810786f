using System.IO;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The base of text file handlers: they store a text under a name and give it back.
	/// </summary>
	public abstract class BaseTextFileHandler : BaseTypeData
	{
		public abstract void SaveFile(string name, string data);

		/// <returns>The stored text, empty if nothing is stored under the name.</returns>
		public abstract string LoadFile(string name);

		public abstract void DeleteFile(string name);

		public abstract bool FileExists(string name);
	}

	/// <summary>
	/// Keeps texts as files (UTF-8) in 'Application.persistentDataPath'.
	/// </summary>
	[EditorSettingInfo("File", "The text is stored as a file in 'Application.persistentDataPath'.")]
	public class FileTextFileHandler : BaseTextFileHandler
	{
		protected virtual string GetPath(string name)
		{
			return Path.Combine(Application.persistentDataPath, name);
		}

		public override void SaveFile(string name, string data)
		{
			File.WriteAllText(GetPath(name), data);
		}

		public override string LoadFile(string name)
		{
			string path = GetPath(name);
			return File.Exists(path) ? File.ReadAllText(path) : "";
		}

		public override void DeleteFile(string name)
		{
			string path = GetPath(name);
			if(File.Exists(path))
			{
				File.Delete(path);
			}
		}

		public override bool FileExists(string name)
		{
			return File.Exists(GetPath(name));
		}
	}

	/// <summary>
	/// Keeps texts in global string variables, the name is the variable key.
	/// </summary>
	[EditorSettingInfo("Global Variable", "The text is stored in a global string variable.")]
	public class GlobalVariableTextFileHandler : BaseTextFileHandler
	{
		public override void SaveFile(string name, string data)
		{
			Maki.Game.Variables.Set(name, data);
		}

		public override string LoadFile(string name)
		{
			return Maki.Game.Variables.GetString(name);
		}

		public override void DeleteFile(string name)
		{
			Maki.Game.Variables.Remove(name, VariableRemoveType.String);
		}

		public override bool FileExists(string name)
		{
			return Maki.Game.Variables.KeyExistsString(name);
		}
	}

	/// <summary>
	/// Keeps texts in PlayerPrefs strings, the name is the PlayerPrefs key.
	/// </summary>
	[EditorSettingInfo("PlayerPrefs", "The text is stored in a PlayerPrefs string.")]
	public class PlayerPrefsTextFileHandler : BaseTextFileHandler
	{
		public override void SaveFile(string name, string data)
		{
			PlayerPrefs.SetString(name, data);
		}

		public override string LoadFile(string name)
		{
			return PlayerPrefs.GetString(name, "");
		}

		public override void DeleteFile(string name)
		{
			PlayerPrefs.DeleteKey(name);
		}

		public override bool FileExists(string name)
		{
			return PlayerPrefs.HasKey(name);
		}
	}
}
