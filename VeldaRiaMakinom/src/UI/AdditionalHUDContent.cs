namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A HUD added to an additional content (identified by a content ID) of a displayed content.
	/// </summary>
	public class AdditionalHUDContent : BaseData
	{
		[EditorHelp("HUD", "Select the HUD that will be added to the additional content.\nSelect no HUD to only use the displaying UI's HUD.", "")]
		public AssetSelection<HUDAsset> hud = new AssetSelection<HUDAsset>();

		public AdditionalHUDContent()
		{

		}
	}
}
