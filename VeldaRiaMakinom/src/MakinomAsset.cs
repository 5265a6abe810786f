using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Base of the project's data assets (schematics, global machines, input keys, UI boxes, HUDs, ...).
	/// The project data holds each asset with its GUID, name and settings data; the data handler
	/// creates the asset and hands the settings data over. The settings are created from that data
	/// the first time they're used (or when the project loads, see PerformanceSettings.autoDataInit).
	/// </summary>
	public abstract class MakinomAsset : ScriptableObject
	{
		/// <summary>
		/// Holds the GUID that references to this asset keep.
		/// </summary>
		protected AssetEditorSettings editorSettings = new AssetEditorSettings();

		/// <summary>
		/// The position among the project's assets of the same class, -1 when not part of a project.
		/// </summary>
		protected int index = -1;

		/// <summary>
		/// The settings data that wasn't loaded into the settings yet.
		/// </summary>
		protected DataObject settingsData;

		/// <summary>
		/// The GUID of this asset, unique within the project.
		/// </summary>
		public string GUID
		{
			get { return editorSettings.GUID; }
		}

		/// <summary>
		/// The asset's editor settings: the GUID that names it in references and text codes.
		/// </summary>
		public AssetEditorSettings EditorSettings
		{
			get { return editorSettings; }
		}

		/// <summary>
		/// The position of this asset among the project's assets of the same class.
		/// </summary>
		public int Index
		{
			get { return index; }
		}

		/// <summary>
		/// Sets the asset's identity and the data its settings will be created from.
		/// Settings that were already created are dropped, the next use creates them from the new data.
		/// </summary>
		/// <param name="guid">The asset's GUID.</param>
		/// <param name="index">The position among the project's assets of the same class.</param>
		/// <param name="data">The settings data, null for default settings.</param>
		public virtual void SetAssetData(string guid, int index, DataObject data)
		{
			this.editorSettings = new AssetEditorSettings(guid);
			this.index = index;
			this.settingsData = data;
			this.ClearSettings();
		}

		/// <summary>
		/// Drops the created settings.
		/// </summary>
		protected abstract void ClearSettings();

		/// <summary>
		/// Creates the settings from the asset's data now, if that didn't happen yet.
		/// </summary>
		public abstract void LoadSettings();

		/// <summary>
		/// The asset's settings, created from the asset's data on first use.
		/// </summary>
		public abstract IBaseData GetSettings();
	}
}
