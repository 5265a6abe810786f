/*
 * Reads a date/time string, shifts or replaces one part of it by a float amount, and writes the
 * formatted result into a string variable on every handler the variable settings resolve. The
 * string is parsed with valueFormat, changed by ValueHelper.ChangeDateTime using timeOperator and
 * partType, and then formatted with format before the write. Any exception while parsing or
 * writing is logged as a warning, and the node still continues to next. If the failure happens
 * before the write loop, no variable is changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Change Date and Time", "Changes a date/time value (string) using a float value to change a defined part of the time (e.g. seconds, minutes or hours).\nE.g. add 5 hours to a date/time value.", "")]
    [NodeInfo("Value/Date and Time")]
    public class ChangeDateAndTimeNode : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorHelp("Format", "The format used to store the date+time.", "")]
        [EditorWidth(true)]
        [EditorSeparator]
        public string format = "yyyy-MM-dd HH:mm:ss";
        [EditorHelp("Operator", "Defines how the date+time will be changed:\n- Add: Adds the change value to the current value.\n- Sub: Subtracts the change value from the current value.\n- Set: Sets the current variable value to the change value.", "")]
        public DateTimeOperator timeOperator = DateTimeOperator.Add;

        [EditorHelp("Value", "The value that will be used.", "")]
        [EditorSeparator]
        public StringValue<SchematicObjectSelection> value = new StringValue<SchematicObjectSelection>();
        [EditorHelp("Value Format", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.", "")]
        [EditorWidth(true)]
        public string valueFormat = "yyyy-MM-dd HH:mm:ss";

        [EditorHelp("Change Value", "The value used to change the date+time value.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> changeValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Time Part", "Select the part of the time that will be added, e.g. seconds, minutes or hours.", "")]
        public DateTimePartType partType = DateTimePartType.Second;

        public override void Execute(Schematic schematic)
        {
            try
            {
                DateTime time;
                string val = value.GetValue(schematic);

                // The exact parse runs first, under the invariant culture. Only when it fails does
                // DateTime.Parse try, using the current culture. That call throws on text it
                // cannot read, and the catch below handles the exception.
                if(!DateTime.TryParseExact(val, valueFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time))
                {
                    time = DateTime.Parse(val);
                }

                time = ValueHelper.ChangeDateTime(time, changeValue.GetValue(schematic), timeOperator, partType);

                val = time.ToString(format);

                string key = variable.key.GetValue(schematic);

                List<VariableHandler> handlers = variable.GetHandlers(schematic);
                for(int n = 0; n < handlers.Count; n++)
                {
                    // StringOperator.Set overwrites the stored string, so each variable ends up
                    // holding the complete new date/time text.
                    variable.ChangeString(schematic, handlers[n], key, val, StringOperator.Set, "");
                }
                // The handler list goes back to Maki.Pooling.VariableHandlerLists for reuse and is
                // not touched after this.
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }
            catch(Exception e)
            {
                Debug.LogWarning("Error while trying to parse a date/time value.\n" + e.Message + "\n" + e.StackTrace);
            }

            // This call sits outside the try, so the schematic moves on to next whether or not the
            // change succeeded.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + ": " + value.ToString() + " " + timeOperator.ToString() + " " + changeValue?.ToString() + " (" + partType.ToString() + ")";
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
