/*
 * Draws a random number between a minimum and a maximum and applies it through the float operator
 * to either an int or a float variable on every resolved handler. useInt chooses between the int
 * and float overloads of UnityWrapper.Range. storeInt separately chooses between ChangeInt and
 * ChangeFloat, which gives four combinations. The key and the handler list are fetched once and
 * shared by StoreInt and StoreFloat, and the list is handed to the pool afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Float Random", "Stores a random number between two defined numbers into a float or int variable.", "")]
    [NodeInfo("Value/Float")]
    public class FloatRandomNode : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
        [EditorHelp("Is Int Variable", "Stores the value into an int variable.\nIf disabled, the value will be stored into a float variable.", "")]
        public bool storeInt = false;
        /// <summary>
        /// Independent of storeInt: an int draw may go into a float variable, and a float draw into
        /// an int variable.
        /// </summary>
        [EditorHelp("Use Int Values", "The random number will generate an int value.\nThe maximum value will be exclusive, i.e. the highest possible value is maximum - 1.", "")]
        public bool useInt = false;

        [EditorHelp("Minimum Value", "The lower limit of the random number.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Minimum Value")]
        public FloatValue<SchematicObjectSelection> minValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Maximum Value", "The upper limit of the random number.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Maximum Value")]
        public FloatValue<SchematicObjectSelection> maxValue = new FloatValue<SchematicObjectSelection>();

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            this.floatOperator.OldDataUpgrade(data, "floatOperator");
        }

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            List<VariableHandler> handlers = variable.GetHandlers(schematic);

            if(useInt == true)
            {
                // Both limits are cast to int before the draw, truncating toward zero, so 2.9
                // becomes 2 and -1.5 becomes -1.
                int val = UnityWrapper.Range((int)minValue.GetValue(schematic), (int)maxValue.GetValue(schematic));
                if(storeInt == true)
                {
                    StoreInt(key, val, handlers, schematic);
                }
                else
                {
                    // The int result converts implicitly to float, so the float variable receives
                    // a whole number.
                    StoreFloat(key, val, handlers, schematic);
                }
            }
            else
            {
                float val = UnityWrapper.Range(minValue.GetValue(schematic), maxValue.GetValue(schematic));
                if(storeInt == true)
                {
                    // The cast truncates the float draw toward zero; for example, 3.7 stores 3 and
                    // -0.4 stores 0.
                    StoreInt(key, (int)val, handlers, schematic);
                }
                else
                {
                    StoreFloat(key, val, handlers, schematic);
                }
            }

            // Runs after either branch, so the list is returned once whichever combination ran.
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        private void StoreFloat(string tmpKey, float tmpValue, List<VariableHandler> handlers, Schematic schematic)
        {
            for(int n = 0; n < handlers.Count; n++)
            {
                variable.ChangeFloat(schematic, handlers[n], tmpKey, tmpValue, floatOperator);
            }
        }

        private void StoreInt(string tmpKey, int tmpValue, List<VariableHandler> handlers, Schematic schematic)
        {
            for(int n = 0; n < handlers.Count; n++)
            {
                // The same floatOperator is passed to ChangeInt, so int variables also use the
                // operator chosen for the node.
                variable.ChangeInt(schematic, handlers[n], tmpKey, tmpValue, floatOperator);
            }
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator.ToString() + " " + minValue.ToString() + " - " + maxValue.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
