namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom PortraitWithType class.
	/// </summary>
	public class PortraitWithType : Portrait, IFoldoutInfo
	{
		/// <summary>
		/// The portrait type to display this portrait in dialogue.
		/// </summary>
		[EditorHelp("Portrait Type", "Select the portrait type of this portrait.\nThis portrait will be displayed when the selected portrait type is used in a dialogue.","")]
		public AssetSelection<PortraitTypeAsset> portraitType=new AssetSelection<PortraitTypeAsset>();

		/// <summary>
		/// Gets the info for the portrait foldout.
		/// </summary>
		public virtual string GetFoldoutInfo()
		{
			return portraitType.ToString();
		}

		/// <summary>
		/// Gets a portrait with the given type.
		/// </summary>
		public static PortraitWithType GetPortrait(PortraitTypeAsset portraitType, PortraitWithType[] portrait)
		{
			if (portrait!=null)
			{
				// Returns the first portrait matching the type; later duplicates of the same type
				// are never used.
				int cacheIcon=portrait.Length;
				for (int iIcon=0; iIcon<cacheIcon; iIcon++)
				{
					if (portrait[iIcon].portraitType.Is(portraitType))
					{
						return portrait[iIcon];
					}
				}
			}
			// A null array or no match gives null.
			return null;
		}
	}
}
