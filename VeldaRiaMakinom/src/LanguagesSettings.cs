using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's languages. The first language is the default language.
	/// </summary>
	public class LanguagesSettings : BaseData
	{
		/// <summary>
		/// The project's language assets, taken from the loaded project on first use.
		/// </summary>
		protected List<LanguageAsset> languages;

		public LanguagesSettings()
		{
		}

		protected List<LanguageAsset> Languages
		{
			get
			{
				if(languages == null)
				{
					languages = Maki.Data != null ? Maki.Data.GetAssets<LanguageAsset>() : new List<LanguageAsset>();
				}
				return languages;
			}
		}

		/// <summary>
		/// The number of languages.
		/// </summary>
		public int Count
		{
			get { return Languages.Count; }
		}

		/// <summary>
		/// The language at the index, or null if the index is out of range.
		/// </summary>
		public Language Get(int index)
		{
			if(index >= 0 && index < Languages.Count && Languages[index] != null)
			{
				return Languages[index].Settings;
			}
			return null;
		}

		/// <summary>
		/// The language with the asset GUID; the first language if no language has it.
		/// </summary>
		public Language Get(string guid)
		{
			for(int i = 0; i < Languages.Count; i++)
			{
				if(Languages[i] != null && Languages[i].GUID == guid)
				{
					return Languages[i].Settings;
				}
			}
			return Get(0);
		}

		/// <summary>
		/// The language a game starts with: the language stored in the player preferences (when
		/// the save game settings store it), else the first language.
		/// </summary>
		public Language GetInitialLanguage()
		{
			if(Maki.SaveGameSettings.storeOptionLanguage && PlayerPrefs.HasKey("languageGUID"))
			{
				return Get(PlayerPrefs.GetString("languageGUID"));
			}
			return Get(0);
		}
	}
}
