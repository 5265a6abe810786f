/*
 * Computes the shortest signed difference in degrees from the current angle to the target angle
 * with Mathf.DeltaAngle. The result is applied through the float operator to a float variable on
 * every resolved handler, and the node then continues to next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Float Delta Angle", "Calculates the shortest difference between two angles and stores it into a float variable.", "")]
    [NodeInfo("Value/Float")]
    public class FloatDeltaAngleNode : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        [EditorHelp("Current Angle", "The current angle value.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Current Angle")]
        public FloatValue<SchematicObjectSelection> current = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Target Angle", "The target angle value.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Target Angle")]
        public FloatValue<SchematicObjectSelection> target = new FloatValue<SchematicObjectSelection>();

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // base.SetData runs first, and then the operator reads its stored data under the key
            // floatOperator.
            this.floatOperator.OldDataUpgrade(data, "floatOperator");
        }

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            // Mathf.DeltaAngle wraps target minus current into the range -180 to 180 degrees.
            // Current 350 and target 10 give 20, while current 10 and target 350 give -20.
            float val = Mathf.DeltaAngle(current.GetValue(schematic), target.GetValue(schematic));

            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            for(int n = 0; n < handlers.Count; n++)
            {
                // Every handler gets the same angle, combined with its stored float by
                // floatOperator.
                variable.ChangeFloat(schematic, handlers[n], key, val, floatOperator);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator.ToString() + " " + current.ToString() + " - " + target.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
