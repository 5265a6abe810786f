/*
 * Evaluates a float value and goes to next when the configured check passes, or to nextFail when
 * it does not.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Check value node.
	/// </summary>
	[EditorHelp("Check Value", "A value (e.g. result of a formula) will be checked with a defined value.\nIf the check is valid, 'Success' will be executed next, otherwise 'Failed'.", "")]
	[NodeInfo("Base", "Value", "Check/Value")]
	public class CheckValueNode : BaseSchematicCheckNode
	{
		[EditorHelp("Value", "The value that will be checked.", "")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than a defined value.\nRange inclusive checks if the value is between two defined values, including the values.\nRange exclusive checks if the value is between two defined values, excluding the values.\nApproximately checks if the value is similar to the defined value.", "")]
		[EditorSeparator()]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();
		
		public override void Execute(Schematic schematic)
		{
			// The value is evaluated once per run, and the schematic is passed to the check along
			// with it, so the check can evaluate its own configured values.
			if(check.Check(value.GetValue(schematic), schematic))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			// The summary is the value text and the check text joined by a single space.
			return value + " " + check;
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
	}
}
