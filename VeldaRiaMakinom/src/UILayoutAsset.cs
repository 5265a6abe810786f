namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom UILayoutAsset class.
	/// </summary>
	public class UILayoutAsset : MakinomGenericAsset<UILayoutSetting>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		public override string DataName
		{
			get
			{
				// The data name used for UI layout assets.
				return "UI Layout";
			}
		}
	}
}
