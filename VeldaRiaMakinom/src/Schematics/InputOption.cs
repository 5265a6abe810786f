using System;
using UnityEngine;
using VeldaRia.Makinom.UI;


namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Value input defining the options which can be setted/read during game via the GUI.
	/// </summary>
	[EditorLanguageExport("InputOption")]
	public class InputOption : BaseData
	{
		// ---------- Settings ---------- //
		/// <summary>
		/// What to beuse to set the input.
		/// </summary>
		[EditorHelp("Option Type", "Select the type of the option:")]
		[EditorInfo(settingBaseType=typeof(BaseInputOption), settingAutoSetup="settings")]
		public string type = typeof(CustomInputOption).ToString();
		
		/// <summary>
		/// Update the real value instantly.
		/// </summary>
		[EditorHelp("Live Update", "Update the real value when changing the input's value.\nCanceling the dialogue will reset to the original value.\nIf disabled, the value will only be updated when accepting the dialogue.")]
		public bool isLiveUpdate = true;

		/// <summary>
		/// The settings of this input.
		/// </summary>
		[EditorSeparator]
		public BaseInputOption settings = new CustomInputOption();




		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.Makinom.Schematics.InputOption"/> class.
		/// </summary>
		public InputOption()
		{
		}




		/// <summary>
		/// Automatically called to setup a field.
		/// </summary>
		/// <param name="fieldName">the name of the setupped field.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if("settings" == fieldName)
			{
				// Runs when the type was changed in the editor. The old settings' data is carried
				// over into an instance of the new type.
				if(!settings.IsType(type))
				{
					DataObject data = settings.GetData();
					object obj = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseInputOption));
					
					if(obj is BaseInputOption)
					{
						settings = (BaseInputOption)obj;
						settings.SetData(data);
					}
					else
					{
						settings = new CustomInputOption();
						settings.SetData(data);
						type = settings.GetType().ToString();
					}
				}
			}
		}
	}
}
