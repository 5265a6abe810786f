/*
 * Holds content that varies by language: a default value plus per-language overrides, with export
 * and import of their translatable texts. Current returns the first override whose language
 * matches the game language, and otherwise the default. GetExport builds a table of text rows,
 * with column 0 for the default and one column per language asset. SetImport writes imported texts
 * into the default or into matching overrides. When no override exists for a language, it creates
 * one, but keeps it only if the import changed something. The abstract base lets any content type
 * be exported and imported through the same two calls.
 */
using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	public class LanguageData<T> : LanguageData where T : IBaseData, new()
	{
		[EditorHelp("Default Content", "The default content for all languages.")]
		public T data = new T();
		[EditorFoldout( "Language Content", "Define different content to replace the default content for selected languages.", initialState = false )]
		[EditorHelp("Use Language Export", "Include this content when exporting/importing language content ('Game > Languages').")]
		public bool export = true;

		[EditorHelp("Translation Note", "Define explanatory details for translators.\nWill be exported with language exports.")]
		[EditorInfo( isStandardTextArea = true )]
		[EditorWidth( true )]
		[EditorCondition("export",true)]
		[EditorEndCondition]
		public string translationNote = "";
		[EditorEndFoldout]
		[EditorArray("Add Language Content", "Adds a language content to replace the default content for a defined language.", "", "Remove","Removes this language content.", "",isCopy = true, isMove = true, removeCheckField = "language", foldout = true, foldoutText = new string[] { "Language Content", "Define the language and content.", "" })]
		public Override<T>[] language = new Override<T>[ 0 ];

		public LanguageData() { }
		public LanguageData( T data ) { this.data = data; }

		/// <summary>
		/// Overrides are checked in array order, so if two overrides share a language, only the
		/// first is ever returned.
		/// </summary>
		public T Current
		{
			get
			{
				for (int i = 0; i < language.Length; i++)
				{
					if( language[ i ].language.Is( Maki.Game.Language ) )
						return language[ i ].data;
				}
				return data;
			}
		}

		public override Export GetExport()
		{
			if( export )
			{
				List<string> infos = null, texts = null;
				// Collects labels and texts from the default content. If export is off or no texts
				// are found, null is returned instead of an empty table.
				DataSerializer.GetLanguageExportTexts<T>( data, "", ref infos, ref texts );
				if( texts != null && texts.Count > 0 )
				{
					// One column per language plus column 0 for the default. For example, three
					// languages give four columns, and an override for the asset with Index 1
					// fills column 2.
					int languageCount = Maki.Languages.Count + 1;
					Export ex = new Export();
					ex.translationNote = translationNote;
					ex.textInfos = new string[infos.Count];
					ex.texts = new string[texts.Count][];
					for (int t = 0; t < texts.Count; t++)
					{
						ex.textInfos[ t ] = infos[ t ];
						ex.texts[ t ] = new string[languageCount];
						ex.texts[ t ][ 0 ] = texts[ t ];
					}
					for (int l = 0; l < language.Length; l++)
					{
						LanguageAsset languageAsset = language[ l ].language;
						if (languageAsset != null)
						{
							infos = null; texts = null;
							DataSerializer.GetLanguageExportTexts<T>(language[ l ].data, "", ref infos, ref texts);
							int column = languageAsset.Index + 1;
							// Override rows are matched by position to the default's rows. Texts
							// beyond the default's row count are dropped, and columns without an
							// override stay null.
							for (int t = 0; t < texts.Count && t < ex.texts.Length; t++)
								ex.texts[ t ][ column ] = texts[ t ];
						}
					}

					return ex;
				}
			}
			return null;
		}
		public override bool SetImport( bool[] importLanguage, LanguageAsset[] languageAsset, Import import )
		{
			bool exportChanges = false;
			if( export )
			{
				// importLanguage and languageAsset are read by the same index, so languageAsset
				// must be at least as long. A null asset at an index sends that column's texts
				// into the default content.
				for (int il = 0; il < importLanguage.Length; il++)
				{
					if( importLanguage[ il ] )
					{
						int keyIndex = 0;
						bool hasChanges = false;
						if( languageAsset[ il ] == null )
						{
							DataSerializer.SetLanguageImportTexts<T>( data, ref hasChanges, ref keyIndex, il, import.texts );
							if( hasChanges )
								exportChanges = true;
						}
						else
						{
							bool hasOverride = false;
							// Every override matching the language receives the import, not just
							// the first. They share keyIndex and hasChanges.
							for (int l = 0; l < language.Length; l++)
							{
								if( language[ l ].language.Is( languageAsset[ il ] ) )
								{
									hasOverride = true;
									DataSerializer.SetLanguageImportTexts<Override<T>>(language[ l ], ref hasChanges, ref keyIndex, il, import.texts);
								}
							}
							if( !hasOverride )
							{
								// The new override is seeded with the default's data through
								// GetData and SetData, then given the target language. It is added
								// only if the import changed it, so untouched languages don't gain
								// redundant overrides.
								hasChanges = false;
								Override<T> over = new Override<T>();
								over.data.SetData( data.GetData() );
								over.language.settings.EditorAsset = languageAsset[ il ];
								DataSerializer.SetLanguageImportTexts<Override<T>>(over, ref hasChanges, ref keyIndex, il, import.texts);
								if( hasChanges )
									ArrayHelper.Add( ref language, over );
							}
							if( hasChanges )
								exportChanges = true;
						}
					}
				}
			}
			return exportChanges;
		}

		/// <summary>
		/// One override entry: the selected language and the content that replaces the default
		/// while that language is active.
		/// </summary>
		public class Override<V> : BaseData where  V : IBaseData, new()
		{
			[EditorHelp( "Language", "Select the language of this content." )]
			public AssetSelection<LanguageAsset> language = new AssetSelection<LanguageAsset>();
			[EditorHelp("Override Content", "The override content for this language.")]
			public V data = new V();
		}
	}

	public abstract class LanguageData : BaseData
	{
		public abstract Export GetExport();
		public abstract bool SetImport( bool[] importLanguage, LanguageAsset[] languageAsset, Import import );

		[EditorHide]
		public int exportID = -1;

		/// <summary>
		/// One exported table: textInfos[t] labels row t, and texts[t][c] holds that row's text for
		/// column c.
		/// </summary>
		public class Export
		{
			public string[] textInfos;
			public string[][] texts;
			public int exportID = -1;
			public string translationNote = "";

			public string info = "";
		}
		public class Import
		{
			public Dictionary<int, string[]> texts = new Dictionary<int, string[]>();
		}
	}
}
