using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The text codes a UI system offers for texts: the basic styles (bold, italic, strikethrough,
	/// underline) and other codes in named collections. UI systems set them in Init; the base Init
	/// adds the collections of the data extensions.
	/// </summary>
	public class BaseUITextCodes
	{
		/// <summary>
		/// The code that shows a text in bold.
		/// </summary>
		public TextCodeSingle bold = new TextCodeSingle("Bold", "Shows the text in bold.", "", "");

		/// <summary>
		/// The code that shows a text in italics.
		/// </summary>
		public TextCodeSingle italic = new TextCodeSingle("Italic", "Shows the text in italics.", "", "");

		/// <summary>
		/// The code that strikes a text through.
		/// </summary>
		public TextCodeSingle strikethrough = new TextCodeSingle("Strikethrough", "Strikes the text through.", "", "");

		/// <summary>
		/// The code that underlines a text.
		/// </summary>
		public TextCodeSingle underline = new TextCodeSingle("Underline", "Underlines the text.", "", "");

		/// <summary>
		/// The other codes, in named collections (e.g. 'Text', 'Position', 'Sprite').
		/// </summary>
		public List<TextCodeCollection> other = new List<TextCodeCollection>();

		public BaseUITextCodes()
		{

		}

		/// <summary>
		/// Adds the text code collections of the data extensions to the other codes. UI systems
		/// override this to set their codes and call it last.
		/// </summary>
		public virtual void Init()
		{
			List<MakinomDataExtension> extensions = DataHandler.Extensions;
			if(extensions != null)
			{
				for(int i = 0; i < extensions.Count; i++)
				{
					if(extensions[i] != null)
					{
						extensions[i].InitTextCodes(other);
					}
				}
			}
		}

		/// <summary>
		/// A named collection of text codes.
		/// </summary>
		public class TextCodeCollection
		{
			/// <summary>
			/// The name of the collection.
			/// </summary>
			public string name = "";

			/// <summary>
			/// The description of the collection.
			/// </summary>
			public string description = "";

			/// <summary>
			/// The text codes of the collection.
			/// </summary>
			public TextCodeSingle[] code;

			public TextCodeCollection(string name, string description, TextCodeSingle[] code)
			{
				this.name = name;
				this.description = description;
				this.code = code != null ? code : new TextCodeSingle[0];
			}
		}
	}
}
