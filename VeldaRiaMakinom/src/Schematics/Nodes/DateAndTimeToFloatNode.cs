/*
 * Converts a date/time string into a float and applies it to a float variable on every resolved
 * handler. The string is parsed exactly with valueFormat under the invariant culture, falling back
 * to DateTime.Parse. With storeWholeValue, the float is the number of seconds between the epoch
 * built in Execute and the parsed time. Otherwise, ValueHelper.GetDateTimePart extracts the part
 * chosen by partType. Exceptions are logged, and the node still continues to next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Date and Time to Float", "Stores a date/time value (string) as a float variable.\nEither store the whole value in seconds or only parts of it (e.g. seconds, hours or years).", "")]
    [NodeInfo("Value/Date and Time")]
    public class DateAndTimeToFloatNode : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
        [EditorHelp("Store Whole Value", "Stores the whole date/time value in seconds (since 1-1-1970).\nIf disabled, only stores a defined part of the date/time value.", "")]
        public bool storeWholeValue = true;
        [EditorHelp("Is UTC", "The date and time are in UTC format.\nIf disabled, the local date and time is used.", "")]
        [EditorCondition("storeWholeValue", true)]
        public bool isUTC = false;
        [EditorHelp("Time Part", "Select the part of the time that will be stored, e.g. seconds, minutes or hours.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        public DateTimePartType partType = DateTimePartType.Second;

        [EditorHelp("Value", "The value that will be used.", "")]
        [EditorSeparator]
        public StringValue<SchematicObjectSelection> value = new StringValue<SchematicObjectSelection>();
        [EditorHelp("Value Format", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.", "")]
        [EditorWidth(true)]
        public string valueFormat = "yyyy-MM-dd HH:mm:ss";

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            this.floatOperator.OldDataUpgrade(data, "floatOperator");
        }

        public override void Execute(Schematic schematic)
        {
            try
            {
                DateTime time;
                string val = value.GetValue(schematic);

                if(!DateTime.TryParseExact(val, valueFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time))
                {
                    time = DateTime.Parse(val);
                }

                float changeVal = 0;
                if(storeWholeValue == true)
                {
                    // TotalSeconds of the difference, cast to float. A parsed time one day after
                    // the epoch gives 86400, and a time before the epoch gives a negative value.
                    changeVal = (float)(time - new DateTime(1970, 1, 1, 0, 0, 0, (isUTC == true ? DateTimeKind.Utc : DateTimeKind.Local))).TotalSeconds;
                }
                else
                {
                    // Used when storeWholeValue is false; partType chooses which part is returned.
                    changeVal = ValueHelper.GetDateTimePart(time, partType);
                }

                string key = variable.key.GetValue(schematic);

                List<VariableHandler> handlers = variable.GetHandlers(schematic);
                for(int n = 0; n < handlers.Count; n++)
                {
                    // floatOperator combines changeVal with the stored value; the default set
                    // operator simply replaces it.
                    variable.ChangeFloat(schematic, handlers[n], key, changeVal, floatOperator);
                }
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }
            catch(Exception e)
            {
                Debug.LogWarning("Error while trying to parse a date/time value.\n" + e.Message + "\n" + e.StackTrace);
            }

            // Outside the try, so next runs even when parsing failed and no variable was written.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator.ToString() + " " + value.ToString() + (storeWholeValue == true ? " (All)" : " (" + partType.ToString() + ")");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
