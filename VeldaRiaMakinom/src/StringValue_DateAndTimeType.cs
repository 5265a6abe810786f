/*
 * Formats the current real date and time, local or UTC, shifted by an offset in seconds. The clock
 * is read on every GetValue call, so two reads can differ, and the call itself is never used.
 */
using System;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Date And Time", "The current real date and time in a formatted string.", listName="Value/Date and Time")]
    public class StringValue_DateAndTimeType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
        public float offset = 0f;
        [EditorHelp("Format", "The format used to store the date+time.", ""), EditorWidth(true)]
        public string format = "yyyy-MM-dd HH:mm:ss";
        [EditorHelp("Is UTC", "The date and time are in UTC format.\nIf disabled, the local date and time is used.", "")]
        public bool isUTC = false;

        public override bool NeedsCall { get { return false; } }
        public override bool Equals(object obj)
        {
            StringValue_DateAndTimeType<T> original = obj as StringValue_DateAndTimeType<T>;
            // All three settings take part in equality, so the same offset with another format
            // counts as a different value.
            if(original != null) { return (offset == original.offset && format==original.format && isUTC==original.isUTC); }
            else { return false; }
        }
        public override string GetValue(IDataCall call)
        {
            // `offset` may be negative or fractional. For example, an offset of 90 at 12:00:00
            // with the default format gives a time ending "12:01:30". An invalid `format` makes
            // DateTime.ToString throw a FormatException.
            if(isUTC) { DateTime nowUTC = DateTime.UtcNow; nowUTC = nowUTC.AddSeconds(offset); return nowUTC.ToString(format); }
            else { DateTime nowLocal = DateTime.Now; nowLocal = nowLocal.AddSeconds(offset); return nowLocal.ToString(format); }
        }
        /// <summary>
        /// The description shows the clock and the offset but leaves out the format.
        /// </summary>
        public override string ToString() { return (isUTC ? "UTC Date/Time + " : "Local Date/Time + ") + offset; }
    }
}
