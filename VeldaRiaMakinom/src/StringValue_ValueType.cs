/*
 * Holds a fixed text that is returned unchanged. This is the default source and the fallback used
 * by StringValue.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Value", "A defined value.", listName="Value/Value")]
    public class StringValue_ValueType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorHelp("Value", "The text will be used as value.", ""), EditorInfo(isVariableField = true), EditorWidth(true, hideName = true, noHorizontal = true), EditorHide]
        public string value = "";

        public StringValue_ValueType() { }
        /// <summary>
        /// Used by StringValue(string) to wrap a literal; the text may be empty.
        /// </summary>
        public StringValue_ValueType(string value) : base() { this.value = value; }

        public override bool NeedsCall { get { return false; } }
        public override bool Equals(object obj)
        {
            StringValue_ValueType<T> original = obj as StringValue_ValueType<T>;
            if(original != null) { return value == original.value; }
            else { return false; }
        }
        /// <summary>
        /// The stored text is returned as is, and the call is ignored.
        /// </summary>
        public override string GetValue(IDataCall call) { return value; }
        public override string ToString() { return value; }
    }
}
