using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// A data object used for selecting a material to use.
	/// </summary>
	[EditorCombinedField("materialID")]
	public class SchematicMaterialSelection : BaseData, ICustomVisualization
	{
		/// <summary>
		/// <para>Allows for selecting a material ID used for one of the <see cref="SchematicGenericMaterial"/>-types.</para>
		/// </summary>
		[EditorHelp("Material", "Select the material that will be used.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 8)]
		[EditorHide]
		[EditorWidth(150.0f, true, noHorizontal = true)]
		public int materialID = 0;

		/// <summary>
		/// <para>Specifies the material that will be used when <see cref="materialID"/> is 0.</para>
		/// </summary>
		[EditorHelp("Material Asset", "Select the material asset that will be used.", "")]
		[EditorIndent]
		[EditorCondition("materialID", 0)]
		[EditorEndCondition]
		public AssetSource<Material> material = new AssetSource<Material>();

		/// <summary>
		/// <para>Used to retrieve the actual material from a given schematic.</para>
		/// </summary>
		/// <param name="schematic">Specifies the schematic data that is used for reference when a material ID is used</param>
		/// <returns>The material specified by the reference or null if there is no material available</returns>
		public Material GetMaterial(Schematic schematic)
		{
			// ID 0 means the directly chosen asset; any other ID is shifted down by one to index
			// the schematic's material slots, so ID 1 reads slot 0 and ID 3 reads slot 2. The
			// asset source is returned as a Material through its conversion.
			return materialID == 0 ? material : schematic.GetMaterial(materialID - 1);
		}

		/// <summary>
		/// <para>Used to retrieve a string that describes this material for use in the editor.</para>
		/// </summary>
		/// <returns>The string</returns>
		public override string ToString()
		{
			// Uses the same shift as GetMaterial, so the label shows the zero-based slot index: ID
			// 1 displays as "Material 0".
			return materialID == 0 ? material.ToString() : "Material " + (materialID - 1);
		}
	}
}
