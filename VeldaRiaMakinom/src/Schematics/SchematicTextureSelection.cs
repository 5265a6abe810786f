using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// A data object used for selecting a texture to use.
	/// </summary>
	[EditorCombinedField("textureID")]
	public class SchematicTextureSelection : BaseData, ICustomVisualization
	{
		/// <summary>
		/// <para>Allows for selecting a texture ID used for one of the schematic's texture resources.</para>
		/// </summary>
		[EditorHelp("Texture", "Select the texture that will be used.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 5)]
		[EditorHide]
		[EditorWidth(150.0f, true, noHorizontal = true)]
		public int textureID = 0;

		/// <summary>
		/// <para>Specifies the texture that will be used when <see cref="textureID"/> is 0.</para>
		/// </summary>
		[EditorHelp("Texture Asset", "Select the texture asset that will be used.", "")]
		[EditorIndent]
		[EditorCondition("textureID", 0)]
		[EditorEndCondition]
		public AssetSource<Texture> texture = new AssetSource<Texture>();

		/// <summary>
		/// <para>Used to retrieve the actual texture from a given schematic.</para>
		/// </summary>
		/// <param name="schematic">Specifies the schematic data that is used for reference when a texture ID is used</param>
		/// <returns>The texture specified by the reference or null if there is no texture available</returns>
		public Texture GetTexture(Schematic schematic)
		{
			// ID 0 means the directly chosen asset; any other ID is shifted down by one to index
			// the schematic's texture resources.
			return textureID == 0 ? texture : schematic.GetTexture(textureID - 1);
		}

		/// <summary>
		/// <para>Checks if the selected texture is a given texture.</para>
		/// </summary>
		/// <param name="tex">The texture that is checked.</param>
		/// <param name="schematic">Specifies the schematic data that is used for reference when a texture ID is used</param>
		/// <returns>True if the selected texture (or texture resource) contains the texture</returns>
		public bool Contains(Texture tex, Schematic schematic)
		{
			if(textureID == 0)
			{
				Texture selected = texture;
				return selected == tex;
			}
			return schematic.ContainsTexture(textureID - 1, tex);
		}

		/// <summary>
		/// <para>Used to retrieve a string that describes this texture for use in the editor.</para>
		/// </summary>
		/// <returns>The string</returns>
		public override string ToString()
		{
			return textureID == 0 ? texture.ToString() : "Texture " + (textureID - 1);
		}
	}
}
