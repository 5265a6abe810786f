using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// A data object used for selecting a sprite to use.
	/// </summary>
	[EditorCombinedField("spriteID")]
	public class SchematicSpriteSelection : BaseData, ICustomVisualization
	{
		/// <summary>
		/// <para>Allows for selecting a sprite ID used for one of the schematic's sprite resources.</para>
		/// </summary>
		[EditorHelp("Sprite", "Select the sprite that will be used.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 4)]
		[EditorHide]
		[EditorWidth(150.0f, true, noHorizontal = true)]
		public int spriteID = 0;

		/// <summary>
		/// <para>Specifies the sprite that will be used when <see cref="spriteID"/> is 0.</para>
		/// </summary>
		[EditorHelp("Sprite Asset", "Select the sprite asset that will be used.", "")]
		[EditorIndent]
		[EditorCondition("spriteID", 0)]
		[EditorEndCondition]
		public AssetSource<Sprite> sprite = new AssetSource<Sprite>();

		/// <summary>
		/// <para>Used to retrieve the actual sprite from a given schematic.</para>
		/// </summary>
		/// <param name="schematic">Specifies the schematic data that is used for reference when a sprite ID is used</param>
		/// <returns>The sprite specified by the reference or null if there is no sprite available</returns>
		public Sprite GetSprite(Schematic schematic)
		{
			// ID 0 means the directly chosen asset; any other ID is shifted down by one to index
			// the schematic's sprite resources.
			return spriteID == 0 ? sprite : schematic.GetSprite(spriteID - 1);
		}

		/// <summary>
		/// <para>Used to retrieve a string that describes this sprite for use in the editor.</para>
		/// </summary>
		/// <returns>The string</returns>
		public override string ToString()
		{
			return spriteID == 0 ? sprite.ToString() : "Sprite " + (spriteID - 1);
		}
	}
}
