using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Selects the UI system (the UI module) that displays UI boxes, HUDs and flying texts, and
	/// holds the screen size and mask material the UI is laid out with.
	/// </summary>
	public class UISystemSettings : BaseData
	{
		/// <summary>
		/// The type name of the used UI system; 'settings' is rebuilt from it.
		/// </summary>
		[EditorHelp("UI System", "Select the UI system that will be used to display the UI:", "")]
		[EditorFoldout("UI System", "Select the UI system and define its settings.", "")]
		[EditorInfo(settingBaseType = typeof(BaseUISystem), settingAutoSetup = "settings")]
		public string type = "";

		/// <summary>
		/// The settings of the selected UI system.
		/// </summary>
		[EditorEndFoldout]
		public BaseUISystem settings;

		/// <summary>
		/// The reference screen size UI positions and layouts are defined in.
		/// </summary>
		[EditorHelp("Default Screen Size", "The screen size the UI is defined in.\nThe UI is scaled from this size to the real screen size.", "")]
		[EditorFoldout("Screen Settings", "The default screen settings of the UI.", "")]
		public Vector2 defaultScreen = new Vector2(1920, 1080);

		/// <summary>
		/// Used by image faders that mask without an own material.
		/// </summary>
		[EditorHelp("Default Mask Material", "Select the material used when masking images that don't define an own material.", "")]
		[EditorEndFoldout]
		public AssetSource<Material> defaultMaskMaterial = new AssetSource<Material>();

		/// <summary>
		/// Uses the first UI system found among the loaded assemblies (e.g. the 'Unity UI' module),
		/// until loaded data selects another one.
		/// </summary>
		public UISystemSettings()
		{
			List<BaseUISystem> systems = ReflectionTypeHandler.FindAndCreateAll<BaseUISystem>();
			for(int i = 0; i < systems.Count; i++)
			{
				if(systems[i] != null)
				{
					settings = systems[i];
					type = settings.GetType().ToString();
					break;
				}
			}
		}

		/// <summary>
		/// Rebuilds the UI system settings when the selected type changed, keeping the data both
		/// types share.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			if("settings" == fieldName && (settings == null || !settings.IsType(type)))
			{
				object created = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseUISystem));
				if(created is BaseUISystem)
				{
					DataObject data = settings != null ? settings.GetData() : null;
					settings = (BaseUISystem)created;
					if(data != null)
					{
						settings.SetData(data);
					}
				}
				else if(settings != null)
				{
					type = settings.GetType().ToString();
				}
			}
		}
	}
}
