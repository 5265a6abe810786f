/*
 * Turns a FloatValue into text using a .NET numeric format string. NeedsCall follows the float
 * source, and both the float source and the format take part in equality.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Float Value", "A float value (e.g. defined value, formula, etc.) formatted as a text.", listName="Value/Float Value")]
    public class StringValue_FloatValueType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorHelp("Value", "The float value that will be used as text.", "")]
        public FloatValue<T> floatValue = new FloatValue<T>();
        [EditorHelp("Formatting", "Define how the float value will be formatted.\nE.g. '0' will display whole numbers (e.g. 5), '0.0' will display 1 decimal (e.g. 2.5), etc.", ""), EditorWidth(true)]
        public string formatting = "0";

        public override bool NeedsCall { get { return floatValue.NeedsCall; } }
        public override bool Equals(object obj)
        {
            StringValue_FloatValueType<T> original = obj as StringValue_FloatValueType<T>;
            if(original != null) { return floatValue.Equals(original.floatValue) && formatting==original.formatting; }
            else { return false; }
        }
        /// <summary>
        /// The number is rounded to the format. For example, 2.47 becomes "2.5" with "0.0" and "2"
        /// with "0". ToString uses the current culture, so the decimal separator can be a comma.
        /// </summary>
        public override string GetValue(IDataCall call) { return floatValue.GetValue(call).ToString(formatting); }
        /// <summary>
        /// The description shows only the float source, not the format.
        /// </summary>
        public override string ToString() { return floatValue.ToString(); }
    }
}
