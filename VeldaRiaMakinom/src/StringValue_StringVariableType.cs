/*
 * Reads a string variable named by `value` from the variable handler that `origin` selects for the
 * call. NeedsCall keeps the base default of true. Equality requires both the key and the origin to
 * match.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("String Variable", "The string value of a variable.", listName="Variable/String Variable")]
    public class StringValue_StringVariableType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorHelp("Variable Key", "Define the key of the variable.", ""), EditorInfo(isVariableField = true), EditorWidth(true, hideName = true, noHorizontal = true), EditorHide]
        public string value = "";
        public VariableOriginGet<T> origin = new VariableOriginGet<T>();

        public override bool Equals(object obj)
        {
            StringValue_StringVariableType<T> original = obj as StringValue_StringVariableType<T>;
            if(original != null) { return (value == original.value && origin.Equals(original.origin)); }
            else { return false; }
        }
        public override string GetValue(IDataCall call) 
        {
            // Only the first handler found is read, even if the origin could supply more.
            VariableHandler handler = origin.GetFirstHandler(call);
            // When no handler is found, the result is "" rather than null.
            if(handler != null) { return origin.GetString(call, handler, value); }
            else { return ""; }
        }
        /// <summary>
        /// For example, key "name" gives the description "name(" followed by the origin's text and
        /// ")".
        /// </summary>
        public override string ToString() { return value+"("+origin.ToString()+")"; }
    }
}
