/*
 * Holds two optional schematics for a UI box: one for when an input is selected and one for when
 * an input is accepted, each with its own context-only flag. InputSelected and InputAccepted pass
 * the stored asset, the box and the matching flag to UIBoxSchematics.StartSchematic and return its
 * result.
 */
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
	public class UIBoxInputSchematics : BaseData
	{
		[EditorHelp("Input Selected Schematic", "Select a schematic asset that will be started when an input of the UI box has been selected.")]
		public AssetSource<MakinomSchematicAsset> inputSelectedSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		[EditorHelp("Input Contex Only", "Only use the schematic if the currently selected input has a schematic context available.")]
		[EditorIndent]
		[EditorCondition("inputSelectedSchematicAsset.HasAsset", true)]
		[EditorEndCondition]
		public bool inputSelectedContextOnly = false;

		[EditorHelp("Input Accepted Schematic", "Select a schematic asset that will be started when an input of the UI box has been accepted.")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> inputAcceptedSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		[EditorHelp("Input Contex Only", "Only use the schematic if the currently selected input has a schematic context available.")]
		[EditorIndent]
		[EditorCondition("inputAcceptedSchematicAsset.HasAsset", true)]
		[EditorEndCondition]
		public bool inputAcceptedContextOnly = false;

		#region Interface

		public virtual bool InputSelected(IUIBox box)
		{
			// The context-only flag is only passed through, so the decision to skip the schematic
			// is made inside StartSchematic.
			return UIBoxSchematics.StartSchematic(inputSelectedSchematicAsset.StoredAsset, box, inputSelectedContextOnly);
		}

		public virtual bool InputAccepted(IUIBox box)
		{
			return UIBoxSchematics.StartSchematic(inputAcceptedSchematicAsset.StoredAsset, box, inputAcceptedContextOnly);
		}

		#endregion
	}
}
