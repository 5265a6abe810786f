using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The information of a content: name, short name, description and icon.
	/// </summary>
	public class ContentInformation : BaseData
	{
		[EditorHelp("Name", "The name of the content.", "")]
		[EditorWidth(true)]
		public string name = "";

		[EditorHelp("Short Name", "The short name of the content.\nThe name is used if the short name is empty.", "")]
		[EditorWidth(true)]
		public string shortName = "";

		[EditorHelp("Description", "The description of the content.", "")]
		[EditorInfo(isStandardTextArea = true)]
		public string description = "";

		[EditorSeparator]
		[EditorTitleLabel("Icon")]
		public IconSettings icon = new IconSettings();

		public ContentInformation()
		{

		}

		/// <summary>
		/// Content information with the name.
		/// </summary>
		/// <param name="name">The name.</param>
		public ContentInformation(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// The short name; the name if the short name is empty.
		/// </summary>
		public virtual string ShortName
		{
			get
			{
				return string.IsNullOrEmpty(shortName) ? name : shortName;
			}
		}

		/// <summary>
		/// The icon of a content information.
		/// </summary>
		public class IconSettings : BaseData
		{
			public ImageContent image = new ImageContent();

			public IconSettings()
			{

			}
		}
	}
}
