namespace VeldaRia.Makinom
{
	/// <summary>
	/// The editor settings of a data asset: the GUID that names the asset in references and text codes.
	/// </summary>
	public class AssetEditorSettings
	{
		private string guid = "";

		public AssetEditorSettings()
		{
		}

		public AssetEditorSettings(string guid)
		{
			this.guid = guid != null ? guid : "";
		}

		/// <summary>
		/// The GUID of the asset, unique within the project.
		/// </summary>
		public string GUID
		{
			get { return guid; }
		}
	}
}
