using System.Collections.Generic;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's HUDs and their general settings: the cursor raycast over HUDs in the scene
	/// and the default HUD schematics.
	/// </summary>
	public class HUDsSettings : BaseData
	{
		[EditorHelp("Raycast Distance", "The distance used by raycasts checking if the cursor is over HUDs in the scene (e.g. world space HUDs).", "")]
		[EditorFoldout("Cursor Over Settings", "Define the raycast used to check if the cursor is over HUDs in the scene.", "")]
		[EditorLimit(0.0f, false)]
		public float hudDistance = 100.0f;

		[EditorHelp("Layer Mask", "Select the layers that are checked by the raycast.", "")]
		[EditorEndFoldout]
		public int hudMask = -1;

		[EditorFoldout("Schematics", "HUDs can start schematics upon certain UI actions (e.g. opening, closing).\nHUDs can override the default schematics.", "")]
		[EditorEndFoldout]
		public HUDSchematics schematics = new HUDSchematics();

		/// <summary>
		/// The project's HUD assets, taken from the loaded project on first use.
		/// </summary>
		protected List<HUDAsset> huds;

		public HUDsSettings()
		{
		}

		protected List<HUDAsset> HUDs
		{
			get
			{
				if(huds == null)
				{
					huds = Maki.Data != null ? Maki.Data.GetAssets<HUDAsset>() : new List<HUDAsset>();
				}
				return huds;
			}
		}

		/// <summary>
		/// The number of HUDs.
		/// </summary>
		public int Count
		{
			get { return HUDs.Count; }
		}

		/// <summary>
		/// The HUD at the index, or null if the index is out of range.
		/// </summary>
		public HUDSetting Get(int index)
		{
			if(index >= 0 && index < HUDs.Count && HUDs[index] != null)
			{
				return HUDs[index].Settings;
			}
			return null;
		}

		/// <summary>
		/// Creates and calls the HUDs that are displayed automatically.
		/// </summary>
		public void Create()
		{
			for(int i = 0; i < HUDs.Count; i++)
			{
				HUDSetting setting = Get(i);
				if(setting != null && setting.AutoCreate)
				{
					HUDInstance instance = Maki.UI.GetHUD(HUDs[i]);
					if(instance != null)
					{
						instance.IsCalled = true;
					}
				}
			}
		}

		/// <summary>
		/// Drops the created HUD instances and resets the block and toggle states.
		/// </summary>
		public void Clear()
		{
			for(int i = 0; i < HUDs.Count; i++)
			{
				HUDSetting setting = Get(i);
				if(setting != null)
				{
					setting.Clear();
				}
			}
		}

		/// <summary>
		/// Opens or closes the HUDs whose toggle keys are used; blocked HUDs are skipped.
		/// </summary>
		public void CheckToggleKeys()
		{
			for(int i = 0; i < HUDs.Count; i++)
			{
				HUDSetting setting = Get(i);
				if(setting != null && !setting.Blocked)
				{
					setting.CheckToggleKey();
				}
			}
		}
	}
}
