/*
 * Predicts a future position from a position, a velocity and a time. It writes that position into
 * a Vector3 variable on every variable handler the settings select, combined through the
 * configured operator and optionally normalized.
 */
using System.Collections.Generic;
using UnityEngine;
namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Store Predicted Position", "Store the future position of a position (e.g. from a game object) based on a defined velocity into a Vector3 variable.", "")]
	[NodeInfo("Movement/Movement")]
	public class StorePredictedPositionNode : BaseSchematicNode
	{
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
		[EditorSeparator]
		public Vector3Operator vector3Operator = new Vector3Operator();
		[EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
		public bool normalize = false;

		[EditorSeparator]
		[EditorTitleLabel("Current Position")]
		public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Current Velocity")]
		public Vector3Value<SchematicObjectSelection> velocity = new Vector3Value<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorHelp("Time (s)", "The time in seconds in the future the position will be predicted for.", "")]
		public FloatValue<SchematicObjectSelection> time = new FloatValue<SchematicObjectSelection>();

		public StorePredictedPositionNode()
		{
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Called after base.SetData so the operator can upgrade older saved data found under
			// the 'vector3Operator' key.
			vector3Operator.OldDataUpgrade(data, "vector3Operator");
		}

		public override void Execute (Schematic schematic)
		{
			List<VariableHandler> list = variable.GetHandlers (schematic);
			string key = variable.key.GetValue (schematic);
			// The key and predicted position are computed once, so every handler receives the same
			// value.
			Vector3 predictedPosition = VectorHelper.PredictPosition(position.GetValue(schematic), velocity.GetValue(schematic), time.GetValue(schematic));
			for (int i = 0; i < list.Count; i++)
			{
				// Each handler's variable is changed through the operator, with normalize applied
				// after the operation.
				variable.ChangeVector3 (schematic, list [i], key, predictedPosition, vector3Operator, normalize);
			}
			// The handler list is given back to its pool once all handlers are changed.
			Maki.Pooling.VariableHandlerLists.Add (list);
			schematic.NodeFinished (next);
		}

		public override string GetNodeDetails()
		{
			// Shows the variable, the position source and the prediction time in seconds.
			return variable.ToString() + ": " + position.ToString() + ", " + time.ToString() + " s";
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}
	}
}
