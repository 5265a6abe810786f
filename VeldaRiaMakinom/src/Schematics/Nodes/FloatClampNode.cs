/*
 * Clamps a float value between a minimum and a maximum with Mathf.Clamp. The result is applied
 * through the float operator to a float variable on every resolved handler, and the node then
 * continues to next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Float Clamp", "Clamps a float value between a minimum and maximum and stores it into a float variable.", "")]
    [NodeInfo("Value/Float")]
    public class FloatClampNode : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        [EditorHelp("Value", "The value that will be clamped.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Value")]
        public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Minimum Value", "The minimum value (lower limit) the value can have.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Minimum Value")]
        public FloatValue<SchematicObjectSelection> minimum = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Maximum Value", "The maximum value (upper limit) the value can have.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Maximum Value")]
        public FloatValue<SchematicObjectSelection> maximum = new FloatValue<SchematicObjectSelection>();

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
            // Mathf.Clamp tests the minimum first: value 12 with limits 0 to 10 gives 10, and -3
            // gives 0. The limits are not swapped when the minimum exceeds the maximum, so value 5
            // with minimum 10 and maximum 0 gives 10, while value 15 gives 0.
            float val = Mathf.Clamp(value.GetValue(schematic), minimum.GetValue(schematic), maximum.GetValue(schematic));

            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            for(int n = 0; n < handlers.Count; n++)
            {
                // ChangeFloat applies floatOperator. With an operator other than set, the clamped
                // value is combined with the stored one, and that combined result is not clamped
                // again.
                variable.ChangeFloat(schematic, handlers[n], key, val, floatOperator);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator.ToString() + " " + value.ToString() + " (" + minimum.ToString() + " - " + maximum.ToString() + ")";
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
