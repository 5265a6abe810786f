/*
 * Clears input in one of two ways, then continues with next. Either it resets everything through
 * Maki.InputKeys.ResetInputAxes, optionally including Unity's own input, or it resets the settings
 * of one selected input key asset.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Reset Input Axes", "Resets all input or only of a defined input key.\n" +
		"All axes and buttons return to 0 (i.e. no input) for one frame.", "")]
	[NodeInfo("Input")]
	public class ResetInputAxesNode : BaseSchematicNode
	{
		[EditorHelp("Reset All","Reset all input.\n" +
			"If disabled, only a defined input key will be reset.", "")]
		public bool all = true;

		/// <summary>
		/// Read only in the all branch; single-key resets never touch Unity input.
		/// </summary>
		[EditorHelp("Reset Unity Input", "Also resets Unity inputs.\n" +
			"If disabled, only Makinom's internal input keys will be reset.", "")]
		[EditorCondition("all", true)]
		public bool resetUnityInput = true;

		[EditorHelp("Input Key", "Select the input key that will be used.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			if (all)
			{
				Maki.InputKeys.ResetInputAxes(resetUnityInput);
			}
			else
			{
				// The asset selection converts to the asset itself. If none resolves, nothing is
				// reset and the node still continues.
				InputKeyAsset ika = inputKey;

				if (ika != null)
				{
					ika.Settings.Reset();
				}
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return (all ? "All input" : inputKey.ToString());
		}
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.inputNodeColor;
			}
		}
	}
}
