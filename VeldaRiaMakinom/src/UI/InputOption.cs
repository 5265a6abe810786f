/*
 * Wraps one dialogue input option and its live update flags. The concrete option kind is chosen by
 * the type name string and held in settings. EditorAutoSetup resolves that name through
 * ReflectionTypeHandler, closes the found type over T and moves the existing settings data into
 * the new instance. It falls back to CustomInputOption<T> when the name does not resolve or the
 * instance is not a BaseInputOption<T>. SetData also converts stored type names that lack the "`1"
 * generic suffix.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	[EditorLanguageExport("InputOption")]
	public class InputOption<T> : BaseData, IFoldoutInfo 
		where T : IObjectSelection, new()
	{
		[EditorHelp("Option Type", "Select the type of the option:", "")]
		[EditorInfo(settingBaseType = typeof(BaseInputOption), settingAutoSetup = "settings")]
		public string type = "";

		[EditorSeparator]
		[EditorHelp("Live Update", "Update the real value when changing the input's value.\n" +
					"Canceling the dialogue will reset to the original value.\nIf disabled, " +
					"the value will only be updated when accepting the dialogue.", "")]
		public bool isLiveUpdate = true;

		[EditorHelp("Keep Value", "The value will not be reset when leaving without accepting the changes.\n" +
					"I.e. the live value will be used in any case.")]
		[EditorIndent]
		[EditorCondition("isLiveUpdate", true)]
		[EditorEndCondition]
		public bool keepLiveUpdateValue = false;
		
		[EditorSeparator]
		public BaseInputOption<T> settings = new CustomInputOption<T>();



		public InputOption()
		{
			// The default settings object supplies the starting type name, so type and settings
			// agree from construction on.
			type = settings.GetGenericTypeName();
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// A name without "`1" is treated as a non-generic name. The suffix is appended, then
			// settings are rebuilt for that type and loaded from the "settings" child data.
			if (!type.EndsWith("`1"))
			{
				type += "`1";
				
				settings = new CustomInputOption<T>();
				EditorAutoSetup("settings");
				settings.SetData(data.GetFile("settings"));
			}
		}

		public override void EditorAutoSetup(string fieldName)
		{
			if (!settings.IsType(type))
			{
				// The current settings' data is captured before replacement and loaded into the
				// new instance, so fields with matching names carry over.
				DataObject data = settings.GetData();
				Type setting = ReflectionTypeHandler.Instance.GetType(type, typeof(BaseInputOption));
				
				if (setting != null)
				{
					object newSetting = ReflectionTypeHandler.Instance.CreateInstance(
						setting.MakeGenericType(typeof(T)));
						
					if (newSetting is BaseInputOption<T>)
					{
						settings = (BaseInputOption<T>)newSetting;
						settings.SetData(data);
					}
					else
					{
						// Both fallbacks also reset type to the custom option's name, keeping the
						// name consistent with the object actually held.
						settings = new CustomInputOption<T>();
						settings.SetData(data);	
						type = settings.GetGenericTypeName();
					}
				}
				else
				{
					settings = new CustomInputOption<T>();
					settings.SetData(data);	
					type = settings.GetGenericTypeName();
				}
			}
		}

		public string GetFoldoutInfo()
		{
			return settings.GetFoldoutInfo();
		}
	}
}
