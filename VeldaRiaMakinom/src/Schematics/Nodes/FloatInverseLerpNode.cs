/*
 * Computes where a value lies between a from value and a to value, as a fraction from 0 to 1,
 * using Mathf.InverseLerp. The result is applied through the float operator to a float variable on
 * every resolved handler, and the node then continues to next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Float Inverse Lerp", "Calculates the Lerp parameter between two values and stores it into a float variable.", "")]
    [NodeInfo("Value/Float")]
    public class FloatInverseLerpNode : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        [EditorHelp("From Value", "The start value.", "")]
        [EditorSeparator]
        [EditorTitleLabel("From Value")]
        public FloatValue<SchematicObjectSelection> fromValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("To Value", "The end value.", "")]
        [EditorSeparator]
        [EditorTitleLabel("To Value")]
        public FloatValue<SchematicObjectSelection> toValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Value", "The value that is used.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Value")]
        public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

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
            // Mathf.InverseLerp returns (value - from) / (to - from) clamped to 0..1. From 10, to
            // 20 and value 15 give 0.5; value 25 gives 1 and value 5 gives 0. A from above to also
            // works: from 20, to 10 and value 12 give 0.8. Equal from and to values give 0 instead
            // of dividing by zero.
            float val = Mathf.InverseLerp(fromValue.GetValue(schematic), toValue.GetValue(schematic), value.GetValue(schematic));

            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            for(int n = 0; n < handlers.Count; n++)
            {
                variable.ChangeFloat(schematic, handlers[n], key, val, floatOperator);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator.ToString() + " " + fromValue.ToString() + ", " + toValue.ToString() + ", " + value.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
