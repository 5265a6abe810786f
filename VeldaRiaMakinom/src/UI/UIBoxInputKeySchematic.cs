/*
 * Stores editor data that pairs an input key with a schematic asset to start when the key is used.
 * A flag restricts the start to inputs that provide a schematic context.
 */
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
	public class UIBoxInputKeySchematic : BaseData
	{
		public AudioInputSelection key = new AudioInputSelection();
		[EditorHelp("Schematic", "Select a schematic asset that will be started when using the input key.\nOnly used when the UI box is fully opened, focused, controlable and not typing (typewriter).")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();
		[EditorHelp("Input Contex Only", "Only use the schematic if the currently selected input has a schematic context available.")]
		[EditorIndent]
		[EditorCondition("schematicAsset.HasAsset", true)]
		[EditorEndCondition]
		public bool contextOnly = false;
	}
}
