using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Where text files of the schematic nodes are kept (a file, a global variable or a PlayerPrefs variable).
	/// </summary>
	public class TextFileSettings : BaseData
	{
		/// <summary>
		/// The type name of the text file handler; 'fileSettings' is rebuilt from it.
		/// </summary>
		[EditorHelp("Text File Handler", "Select where the text is stored:\n- File: A file in 'Application.persistentDataPath'.\n- Global Variable: A global string variable.\n- PlayerPrefs: A PlayerPrefs string.", "")]
		[EditorInfo(settingBaseType = typeof(BaseTextFileHandler), settingAutoSetup = "fileSettings")]
		public string fileType = typeof(FileTextFileHandler).ToString();

		public BaseTextFileHandler fileSettings = new FileTextFileHandler();

		public TextFileSettings()
		{

		}

		/// <summary>
		/// Rebuilds the text file handler when the selected type changed.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			if("fileSettings" == fieldName && (fileSettings == null || !fileSettings.IsType(fileType)))
			{
				object created = ReflectionTypeHandler.Instance.CreateInstance(fileType, typeof(BaseTextFileHandler));
				if(created is BaseTextFileHandler)
				{
					fileSettings = (BaseTextFileHandler)created;
				}
				else if(fileSettings != null)
				{
					fileType = fileSettings.GetType().ToString();
				}
			}
		}

		public override string ToString()
		{
			return fileSettings != null ? fileSettings.GetType().Name : "";
		}
	}
}
