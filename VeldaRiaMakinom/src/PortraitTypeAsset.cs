namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom PortraitTypeAsset class.
	/// </summary>
	public class PortraitTypeAsset : MakinomGenericAsset<PortraitType>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		public override string DataName
		{
			get
			{
				// The data name used for portrait type assets.
				return "Portrait Type";
			}
		}
	}
}
