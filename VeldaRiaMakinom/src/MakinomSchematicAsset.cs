using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A schematic: its name is the asset's name, its node graph and resources are the settings.
	/// Machines, nodes and UI reference it and play it through Schematic.Play.
	/// </summary>
	public class MakinomSchematicAsset : MakinomAsset
	{
		/// <summary>
		/// The settings, valid once settingsLoaded is true.
		/// </summary>
		protected SchematicSettings settings;

		protected bool settingsLoaded = false;

		/// <summary>
		/// The schematic's settings, created from the asset's data on first use.
		/// </summary>
		public SchematicSettings Settings
		{
			get
			{
				this.LoadSettings();
				return this.settings;
			}
			set
			{
				this.settings = value;
				this.settingsLoaded = true;
				this.settingsData = null;
			}
		}

		protected override void ClearSettings()
		{
			this.settings = null;
			this.settingsLoaded = false;
		}

		public override void LoadSettings()
		{
			if(!this.settingsLoaded)
			{
				this.settings = new SchematicSettings();
				this.settingsLoaded = true;
				if(this.settingsData != null)
				{
					this.settings.SetData(this.settingsData);
				}
			}
		}

		public override IBaseData GetSettings()
		{
			return this.Settings;
		}
	}
}
