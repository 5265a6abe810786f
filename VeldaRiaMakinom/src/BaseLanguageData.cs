using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Index data with content in the languages of the game: name and icon, short name,
	/// description and custom content by key. The name is also the name in the editor's list.
	/// </summary>
	public abstract class BaseLanguageData : BaseIndexData, IContent
	{
		[EditorHelp("Name", "The name and icon.", "")]
		[EditorFoldout("Content", "The name, short name, description, icon and custom content.", "")]
		[EditorLanguageExport("Name")]
		public LanguageData<TextImageContent> name = new LanguageData<TextImageContent>();

		[EditorHelp("Short Name", "The short name.\nThe name is used if the short name is empty.", "")]
		[EditorLanguageExport("ShortName")]
		public LanguageData<TextContent> shortName = new LanguageData<TextContent>();

		[EditorHelp("Description", "The description.", "")]
		[EditorLanguageExport("Description")]
		public LanguageData<TextContent> description = new LanguageData<TextContent>();

		[EditorEndFoldout]
		[EditorArray("Add Custom Content", "Adds custom content, identified by a content key.", "", "Remove", "Removes this custom content.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Custom Content", "Custom content is used by text codes with its content key.", "" })]
		[EditorLanguageExport("CustomContent")]
		public ContentID<LanguageData<TextContent>>[] customContent = new ContentID<LanguageData<TextContent>>[0];

		/// <summary>
		/// The ID, -1 until it is set.
		/// </summary>
		protected int id = -1;

		public BaseLanguageData()
		{

		}

		/// <summary>
		/// Creates the data with the given default name.
		/// </summary>
		public BaseLanguageData(string name) : base(name)
		{

		}

		/// <summary>
		/// The default name (the one used for all languages without own content).
		/// </summary>
		public override string EditorName
		{
			get { return name.data.text.text; }
			set { name.data.text.text = value; }
		}

		/// <summary>
		/// The ID of the data among the data of its kind (e.g. the index of its asset), used to
		/// sort content; -1 until it is set.
		/// </summary>
		public virtual int ID
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// The name in the game's language.
		/// </summary>
		public virtual string GetName()
		{
			return name.Current.text;
		}

		/// <summary>
		/// The short name in the game's language; the name if it is empty.
		/// </summary>
		public virtual string GetShortName()
		{
			string text = shortName.Current;
			return string.IsNullOrEmpty(text) ? GetName() : text;
		}

		/// <summary>
		/// The description in the game's language.
		/// </summary>
		public virtual string GetDescription()
		{
			return description.Current;
		}

		/// <summary>
		/// The icon sprite in the game's language, or null.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return name.Current.image.sprite;
		}

		/// <summary>
		/// The icon texture in the game's language, or null.
		/// </summary>
		public virtual Texture GetIconTexture()
		{
			return name.Current.image.texture;
		}

		/// <summary>
		/// The rich text tag that shows the icon sprite in a text; empty without sprite.
		/// </summary>
		public virtual string GetIconTextCode()
		{
			Sprite sprite = GetIconSprite();
			return sprite != null ? "<sprite name=\"" + sprite.name + "\">" : "";
		}

		/// <summary>
		/// The custom content with the content key in the game's language; empty if there is none.
		/// </summary>
		public virtual string GetCustomContent(string contentKey)
		{
			for(int i = 0; i < customContent.Length; i++)
			{
				if(customContent[i] != null && customContent[i].contentID == contentKey)
				{
					return customContent[i].content.Current;
				}
			}
			return "";
		}
	}
}
