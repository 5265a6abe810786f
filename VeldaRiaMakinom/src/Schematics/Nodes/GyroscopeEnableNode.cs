using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// This only sets the device flag; reading gyro data is left to other nodes.
	/// </summary>
	[EditorHelp("Gyroscope Enable", "Enables or disables the gyroscope of the device.", "")]
	[NodeInfo("Input")]
	public class GyroscopeEnableNode : BaseSchematicNode
	{
		[EditorTitleLabel("Enable/Disable Gyroscope")]
		[EditorLabel("Enable to enable the gyroscope, disable to disable it.")]
		public BoolValue<SchematicObjectSelection> value = new BoolValue<SchematicObjectSelection>();

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// The value is read each time the node runs, so it can come from a variable at
			// runtime.
			Input.gyro.enabled = value.GetValue(schematic);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return value.ToString();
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
