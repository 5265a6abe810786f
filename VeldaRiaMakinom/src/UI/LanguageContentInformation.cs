using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Content information (name, short name, description and icon) in the languages of the game,
	/// used as content, e.g. by navigation bar points.
	/// </summary>
	public class LanguageContentInformation : LanguageData<ContentInformation>, IContent
	{
		public LanguageContentInformation()
		{

		}

		/// <summary>
		/// Content information with the name for all languages.
		/// </summary>
		/// <param name="name">The name.</param>
		public LanguageContentInformation(string name) : base(new ContentInformation(name))
		{

		}

		#region IContent
		/// <summary>
		/// The content has no ID, always -1.
		/// </summary>
		public virtual int ID
		{
			get { return -1; }
		}

		public virtual string GetName()
		{
			return Current.name;
		}

		public virtual string GetShortName()
		{
			return Current.ShortName;
		}

		public virtual string GetDescription()
		{
			return Current.description;
		}

		public virtual Sprite GetIconSprite()
		{
			return Current.icon.image.sprite;
		}

		public virtual Texture GetIconTexture()
		{
			return Current.icon.image.texture;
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
		/// Content information has no custom content, always empty.
		/// </summary>
		public virtual string GetCustomContent(string contentKey)
		{
			return "";
		}
		#endregion
	}
}
