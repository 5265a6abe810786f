using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// An image given as sprite or texture, e.g. the icon of a content or a portrait.
	/// </summary>
	public class ImageContent : BaseData
	{
		[EditorHelp("Sprite", "Select the sprite that will be used.", "")]
		public Sprite sprite;

		[EditorHelp("Texture", "Select the texture that will be used.", "")]
		public Texture texture;

		public ImageContent()
		{

		}
	}
}
