using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A data content with a text, a description and an icon.
	/// </summary>
	public class TextDescriptionIconContent : BaseData, IContent
	{
		[EditorHelp("Text", "The text (name) and icon of the content.", "")]
		public TextImageContent text = new TextImageContent();

		[EditorHelp("Description", "The description of the content.", "")]
		public TextContent description = new TextContent();

		public TextDescriptionIconContent()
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
			return text.text;
		}

		public virtual string GetShortName()
		{
			return GetName();
		}

		public virtual string GetDescription()
		{
			return description;
		}

		public virtual Sprite GetIconSprite()
		{
			return text.image.sprite;
		}

		public virtual Texture GetIconTexture()
		{
			return text.image.texture;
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
		/// The content has no custom content, always empty.
		/// </summary>
		public virtual string GetCustomContent(string contentKey)
		{
			return "";
		}
		#endregion
	}
}
