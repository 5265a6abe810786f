/*
 * Pauses the schematic for a fixed or random time, then continues with next.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Wait node.
	/// </summary>
	[EditorHelp("Wait", "Waits for a defined time.", "")]
	[NodeInfo("Base")]
	public class WaitNode : BaseSchematicNode
	{
		[EditorHelp("Random", "Wait for a random amount of time between two defined values ('Time' and 'Time 2').\nIf disabled, the node waits for the time defined in 'Time'.", "")]
		public bool random = false;
		[EditorHelp("Time (s)", "The time in second that will be waited.\nWhen using 'Random', this is the lower limit of the random time.", "")]
		[EditorSeparator()]
		public FloatValue<SchematicObjectSelection> time = new FloatValue<SchematicObjectSelection>(1);
		[EditorHelp("Time 2 (s)", "The upper limit of the random time in seconds.", "")]
		[EditorSeparator()]
		[EditorLimit("time", false)]
		[EditorCondition("random", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public FloatValue<SchematicObjectSelection> time2;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="WaitNode"/> class.
		/// </summary>
		public WaitNode() : base()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// Both bounds are evaluated on every run, so a random wait with Time 1 and Time 2 set
			// to 3 gives a new duration between 1 and 3 seconds each time.
			if(random)
			{
				schematic.StartTime(UnityWrapper.Range(time.GetValue(schematic), time2.GetValue(schematic)), next);
			}
			else
			{
				// Execute does not finish the node itself; schematic.StartTime receives next and
				// continues with it after the delay.
				schematic.StartTime(time.GetValue(schematic), next);
			}
		}

		public override string GetNodeDetails()
		{
			// In random mode the summary shows both bounds as a range; otherwise it shows the
			// single time.
			return random ? time + "s - " + time2 + "s" : time + "s";
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.baseNodeColor; } }
	}
}
