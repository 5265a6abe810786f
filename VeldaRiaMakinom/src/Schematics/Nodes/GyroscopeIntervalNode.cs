using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// This changes a device-wide setting and affects every reader of the gyroscope.
	/// </summary>
	[EditorHelp("Gyroscope Interval", "Changes the gyroscope's update interval of the device.", "")]
	[NodeInfo("Input")]
	public class GyroscopeIntervalNode : BaseSchematicNode
	{
		[EditorHelp("Update Interval (s)", "The interval in seconds the gyroscope will update.", "")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// The value is handed on unchecked, so zero or negative values go straight to Unity.
			Input.gyro.updateInterval = value.GetValue(schematic);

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
