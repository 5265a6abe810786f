namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom HUDAsset class.
	/// </summary>
	public class HUDAsset : MakinomGenericAsset<HUDSetting>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		public override string DataName
		{
			get
			{
				// The data name used for HUD assets.
				return "HUD";
			}
		}
	}
}
