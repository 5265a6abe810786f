/*
 * Lets a string be read from one of several selectable sources: `type` names the chosen source
 * type and `settings` holds the instance that produces the string. GetValue hands the call to
 * `settings` and, when the call carries debug info, records the result there. EditorAutoSetup
 * keeps the pair consistent: when `type` no longer matches `settings`, it builds a new source for
 * `type` closed over T and moves the old data into it. If that fails, it falls back to a plain
 * value source and rewrites `type` to match.
 */
using UnityEngine;
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom
{
    [HighlightSettings(0)]
    [EditorCombinedField("settings.value", "type")]
    public class StringValue<T> : BaseData, ICustomVisualization where T : IObjectSelection, new()
    {
        [EditorHelp("String Type", "Select where the string value comes from:", "")]
        [EditorInfo(settingBaseType = typeof(StringValue_BaseType), settingAutoSetup="settings"), EditorWidth(150f, true, noHorizontal = true), EditorHide]
        public string type = "";

        [EditorIndent]
        public StringValue_BaseType<T> settings = new StringValue_ValueType<T>();
        /// <summary>
        /// Sets `type` from the default value source so that the pair already matches and
        /// EditorAutoSetup has nothing to change.
        /// </summary>
        public StringValue() { type = settings.GetGenericTypeName(); }
        public StringValue(string value) { settings = new StringValue_ValueType<T>(value); type = settings.GetGenericTypeName(); }
        /// <summary>
        /// `settings` starts as the field's default value source, so EditorAutoSetup replaces it
        /// with the requested type unless that type is the value type itself.
        /// </summary>
        public StringValue(System.Type settingsType) { type = ReflectionTypeHandler.GetGenericTypeName(settingsType); EditorAutoSetup("settings"); }

        public virtual bool NeedsCall { get { return settings.NeedsCall; } }
        public string GetValue(IDataCall call)
        {
            string value = settings.GetValue(call);
            // `call` may be null, and debug data is only recorded when a call exists and has debug
            // enabled.
            if(call != null && call.HasDebug) { call.DebugInfo.AddValue(this, value); }
            return value;
        }

        // ==================== OTHER METHODS ====================
        public override bool Equals(object obj)
        {
            StringValue<T> original = obj as StringValue<T>;
            // Values with different `type` names are unequal even before the settings are
            // compared.
            if(original != null && type==original.type) { return settings.Equals(original.settings); }
            else { return false; }
        }
        public override string ToString() { return settings.ToString(); }
        public override void EditorAutoSetup(string fieldName)
        {
            if(!settings.IsType(type))
            {
                DataObject oldData = settings.GetData();
                // The name resolves to a generic type definition, which is closed with T on the
                // next step.
                var settingsType = ReflectionTypeHandler.Instance.GetType(type, typeof(StringValue_BaseType));
                if(settingsType != null) 
                {
                    object newValue = ReflectionTypeHandler.Instance.CreateInstance(settingsType.MakeGenericType(new System.Type[] { typeof(T) } ));
                    // A resolved type that is not a string source for this T is treated the same
                    // as an unknown name.
                    if(newValue is StringValue_BaseType<T>) 
                    { 
                        settings = (StringValue_BaseType<T>)newValue; 
                        settings.SetData(oldData); 
                    }
                    else { settings = new StringValue_ValueType<T>(); settings.SetData(oldData); type = settings.GetGenericTypeName(); }
                }
                else { settings = new StringValue_ValueType<T>(); settings.SetData(oldData); type = settings.GetGenericTypeName(); }
            }
        }
    }
}
