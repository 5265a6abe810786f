/*
 * Computes Mathf.Atan2 of the Y and X values, which is the angle in radians of the point (x, y).
 * The result is applied through the float operator to a float variable on every resolved handler,
 * and the node then continues to next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Float Atan2", "Store the angle in radians whose Tan is Y/X into a float variable.", "")]
    [NodeInfo("Value/Float")]
    public class FloatAtan2Node : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        [EditorHelp("Y Value", "The y value.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Y Value")]
        public FloatValue<SchematicObjectSelection> valueY = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("X Value", "The x value.", "")]
        [EditorSeparator]
        [EditorTitleLabel("X Value")]
        public FloatValue<SchematicObjectSelection> valueX = new FloatValue<SchematicObjectSelection>();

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
            // Y is passed first, matching Mathf.Atan2(y, x). The result lies between -π and π; for
            // example, y 1 and x 1 give about 0.785, and y 1 and x -1 give about 2.356.
            float val = Mathf.Atan2(valueY.GetValue(schematic), valueX.GetValue(schematic));

            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            for(int n = 0; n < handlers.Count; n++)
            {
                variable.ChangeFloat(schematic, handlers[n], key, val, floatOperator);
            }
            // The handler list is handed to the pool after the loop and is not used again.
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator.ToString() + " " + valueY.ToString() + " / " + valueX.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
