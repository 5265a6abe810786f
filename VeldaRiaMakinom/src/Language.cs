using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A language of the game. Its content (name, description, icon) is shown in language
	/// selections; texts can define other content for it.
	/// </summary>
	public class Language : BaseLanguageData
	{
		public Language()
		{
		}

		/// <summary>
		/// The GUID of the language's asset in the loaded project, or an empty string if the
		/// language belongs to no asset of it. Stored to remember the selected language.
		/// </summary>
		public string GUID
		{
			get
			{
				if(Maki.Data != null)
				{
					List<LanguageAsset> assets = Maki.Data.GetAssets<LanguageAsset>();
					for(int i = 0; i < assets.Count; i++)
					{
						if(object.ReferenceEquals(assets[i].Settings, this))
						{
							return assets[i].GUID;
						}
					}
				}
				return "";
			}
		}
	}
}
