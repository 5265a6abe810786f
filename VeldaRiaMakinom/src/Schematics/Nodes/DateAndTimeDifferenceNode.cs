/*
 * Subtracts one parsed date/time string from another and applies one part of the resulting
 * TimeSpan, optionally as an absolute value, to a float variable on every resolved handler. Both
 * strings are parsed exactly with their own format under the invariant culture, falling back to
 * DateTime.Parse. The float operator decides how the result combines with the stored value; by
 * default it sets it. Parse or write exceptions are logged, and the node still continues to next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Date and Time Difference", "Stores the difference between 2 date/time values (string) in seconds as a float variable.", "")]
    [NodeInfo("Value/Date and Time")]
    public class DateAndTimeDifferenceNode : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
        [EditorHelp("Time Part", "Select the part of the time that will be stored, e.g. seconds, minutes or hours.", "")]
        public TimeSpanPartType partType = TimeSpanPartType.Second;
        [EditorHelp("Use Absolute Value", "Use the absolute value of the difference, i.e. -2.5 will become 2.5.", "")]
        public bool useAbsoluteValue = true;

        [EditorHelp("Value", "The value that will be used.", "")]
        [EditorSeparator]
        public StringValue<SchematicObjectSelection> value = new StringValue<SchematicObjectSelection>();
        [EditorHelp("Value Format", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.", "")]
        [EditorWidth(true)]
        public string valueFormat = "yyyy-MM-dd HH:mm:ss";

        [EditorHelp("Value 2", "The value that will be subtracted from 'Value'.", "")]
        [EditorSeparator]
        public StringValue<SchematicObjectSelection> value2 = new StringValue<SchematicObjectSelection>();
        [EditorHelp("Value Format 2", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.", "")]
        [EditorWidth(true)]
        public string valueFormat2 = "yyyy-MM-dd HH:mm:ss";

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // base.SetData loads the node first. The operator then reads the data stored under the
            // key floatOperator through OldDataUpgrade.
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

                val = value2.GetValue(schematic);
                DateTime time2;
                if(!DateTime.TryParseExact(val, valueFormat2, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time2))
                {
                    time2 = DateTime.Parse(val);
                }

                // The order is time minus time2, so a first value earlier than the second gives a
                // negative span. For example, 10:00 minus 12:30 on the same day is minus two and a
                // half hours. With useAbsoluteValue the sign is dropped, so swapping the two
                // values gives the same result. Which number comes out depends on
                // ValueHelper.GetTimeSpanPart and partType.
                float changeVal = (useAbsoluteValue == true ? Mathf.Abs(ValueHelper.GetTimeSpanPart(time - time2, partType)) : ValueHelper.GetTimeSpanPart(time - time2, partType));

                string key = variable.key.GetValue(schematic);

                List<VariableHandler> handlers = variable.GetHandlers(schematic);
                for(int n = 0; n < handlers.Count; n++)
                {
                    // Every handler receives the same value, combined with its stored float
                    // through floatOperator.
                    variable.ChangeFloat(schematic, handlers[n], key, changeVal, floatOperator);
                }
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }
            catch(Exception e)
            {
                Debug.LogWarning("Error while trying to parse a date/time value.\n" + e.Message + "\n" + e.StackTrace);
            }

            // Reached even after an exception, so a failed parse leaves the variable untouched and
            // the flow still goes on.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator.ToString() + " " + value.ToString() + " - " + value2.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
