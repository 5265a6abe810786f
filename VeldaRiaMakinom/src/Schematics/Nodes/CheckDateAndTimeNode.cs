/*
 * Parses a date/time string and compares it with one or two other date/time strings, branching to
 * next on success and to nextFail otherwise. Each string is first parsed exactly with its own
 * format under the invariant culture, falling back to DateTime.Parse. The comparison itself is
 * delegated to ValueHelper.CheckDateTime, along with the selected DateTimeCheck. Any exception
 * while reading or parsing is logged and routes to nextFail, so an unreadable value counts as a
 * failed check.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Check Date and Time", "A date/time string will be checked with a defined date/time string.\nIf the check is valid, 'Success' will be executed next, otherwise 'Failed'.", "")]
    [NodeInfo("Value/Date and Time", "Check/Value")]
    public class CheckDateAndTimeNode : BaseSchematicCheckNode
    {
        [EditorHelp("Check Value 2", "The value that will be used for the check (upper limit).", "")]
        [EditorSeparator]
        [EditorCondition("check", DateTimeCheck.RangeInclusive)]
        [EditorCondition("check", DateTimeCheck.RangeExclusive)]
        [EditorAutoInit]
        [EditorEndCondition]
        public StringValue<SchematicObjectSelection> checkValue2;

        [EditorHelp("Value", "The value that will be checked.", "")]
        public StringValue<SchematicObjectSelection> value = new StringValue<SchematicObjectSelection>();
        [EditorHelp("Format", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.", "")]
        [EditorWidth(true)]
        public string format = "yyyy-MM-dd HH:mm:ss";

        [EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than a defined value.\nRange inclusive checks if the value is between two defined values, including the values.\nRange exclusive checks if the value is between two defined values, excluding the values.", "")]
        [EditorSeparator]
        public DateTimeCheck check = DateTimeCheck.IsEqual;

        [EditorHelp("Check Value", "The value that will be used for the check.", "")]
        [EditorSeparator]
        public StringValue<SchematicObjectSelection> checkValue = new StringValue<SchematicObjectSelection>();
        [EditorHelp("Check Format", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.", "")]
        [EditorWidth(true)]
        public string checkFormat = "yyyy-MM-dd HH:mm:ss";
        [EditorHelp("Check Format 2", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.", "")]
        [EditorWidth(true)]
        [EditorCondition("check", DateTimeCheck.RangeInclusive)]
        [EditorCondition("check", DateTimeCheck.RangeExclusive)]
        [EditorEndCondition]
        public string checkFormat2 = "yyyy-MM-dd HH:mm:ss";

        public override void Execute(Schematic schematic)
        {
            try
            {
                DateTime time;
                string val = value.GetValue(schematic);

                // An empty format makes the exact parse fail. DateTime.Parse then reads the text
                // with the current culture and throws when it cannot.
                if(!DateTime.TryParseExact(val, format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time))
                {
                    time = DateTime.Parse(val);
                }

                val = checkValue.GetValue(schematic);
                DateTime time2;
                if(!DateTime.TryParseExact(val, checkFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time2))
                {
                    time2 = DateTime.Parse(val);
                }

                // Starts as a copy of the check value, so when checkValue2 is null the upper limit
                // passed to the check equals the first check value.
                DateTime time3 = time2;
                if(checkValue2 != null)
                {
                    val = checkValue2.GetValue(schematic);
                    if(!DateTime.TryParseExact(val, checkFormat2, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time3))
                    {
                        time3 = DateTime.Parse(val);
                    }
                }

                // time is the value under test, time2 is the check value or lower limit, and time3
                // is the upper limit.
                if(ValueHelper.CheckDateTime(time, time2, time3, check))
                {
                    schematic.NodeFinished(next);
                }
                else
                {
                    schematic.NodeFinished(nextFail);
                }
            }
            catch(Exception e)
            {
                Debug.LogWarning("Error while trying to parse a date/time value.\n" + e.Message + "\n" + e.StackTrace);
                // Parse failures and any other exceptions take the failed branch instead of
                // stopping the schematic.
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            // The second check value is appended only when it exists, after a ' - ' separator.
            return value.ToString() + " " + check.ToString() + " " + checkValue.ToString() + (checkValue2 != null ? " - " + checkValue2.ToString() : "");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
