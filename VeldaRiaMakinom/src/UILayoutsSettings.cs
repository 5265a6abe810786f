using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's UI layouts, whose shared instances are created for the default screen.
	/// </summary>
	public class UILayoutsSettings : BaseData
	{
		/// <summary>
		/// The project's UI layout assets, taken from the loaded project on first use.
		/// </summary>
		protected List<UILayoutAsset> layouts;

		public UILayoutsSettings()
		{
		}

		protected List<UILayoutAsset> Layouts
		{
			get
			{
				if(layouts == null)
				{
					layouts = Maki.Data != null ? Maki.Data.GetAssets<UILayoutAsset>() : new List<UILayoutAsset>();
				}
				return layouts;
			}
		}

		/// <summary>
		/// Creates the shared instance of each UI layout within the default screen's bounds;
		/// existing instances are kept.
		/// </summary>
		public void CreateLayouts()
		{
			Rect bounds = new Rect(Vector2.zero, Maki.UISystem.defaultScreen);
			for(int i = 0; i < Layouts.Count; i++)
			{
				if(Layouts[i] != null && Layouts[i].Settings != null)
				{
					Layouts[i].Settings.CreateInstance(bounds);
				}
			}
		}

		/// <summary>
		/// Drops the shared instances of all UI layouts.
		/// </summary>
		public void Clear()
		{
			for(int i = 0; i < Layouts.Count; i++)
			{
				if(Layouts[i] != null && Layouts[i].Settings != null)
				{
					Layouts[i].Settings.Clear();
				}
			}
		}
	}
}
