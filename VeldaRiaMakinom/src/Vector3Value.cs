/*
 * Lets a Vector3 be read from one of several selectable sources: `type` names the chosen source
 * type and `settings` holds the instance that computes the vector. GetValue hands the call to
 * `settings` and records the result in the call's debug info when debug is on. EditorAutoSetup
 * keeps the pair consistent in the same way as StringValue. When `type` no longer matches
 * `settings`, it creates a source for `type` closed over T and carries the old data over. If that
 * fails, it falls back to a value source and rewrites `type` to match.
 */
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom
{
    [HighlightSettings(3)]
	public class Vector3Value<T> : BaseData where T : IObjectSelection, new()
    {
        [EditorHelp("Vector3 Type", "Select where the Vector3 value comes from:", ""),
        EditorInfo(settingBaseType = typeof(Vector3Value_BaseType), settingAutoSetup="settings")]
        public string type = "";

        [EditorIndent]
        public Vector3Value_BaseType<T> settings = new Vector3Value_ValueType<T>();
        /// <summary>
        /// Sets `type` from the default value source so the pair already matches.
        /// </summary>
        public Vector3Value() { type = settings.GetGenericTypeName(); }
        public Vector3Value(UnityEngine.Vector3 value) { settings = new Vector3Value_ValueType<T>(value); type = settings.GetGenericTypeName(); }
        /// <summary>
        /// Lets code build a direction source directly, with `type` set to match it.
        /// </summary>
        public Vector3Value(Vector3Direction direction) { settings = new Vector3Value_DirectionType<T>(direction); type = settings.GetGenericTypeName(); }
        /// <summary>
        /// `settings` starts as the default value source, so EditorAutoSetup replaces it unless the
        /// requested type is the value type.
        /// </summary>
        public Vector3Value(System.Type settingsType) { type = ReflectionTypeHandler.GetGenericTypeName(settingsType); EditorAutoSetup("settings"); }

        public virtual bool NeedsCall { get { return settings.NeedsCall; } }
        public UnityEngine.Vector3 GetValue(IDataCall call)
        {
            UnityEngine.Vector3 value = settings.GetValue(call);
            // `call` may be null, and debug data is only recorded when a call exists and has debug
            // enabled.
            if(call != null && call.HasDebug) { call.DebugInfo.AddValue(this, value); }
            return value;
        }

        // ==================== OTHER METHODS ====================
        public override string ToString() { return settings.ToString(); }
        public override void EditorAutoSetup(string fieldName)
        {
            if(!settings.IsType(type))
            {
                DataObject oldData = settings.GetData();
                // The name resolves to a generic type definition, which the next step closes with
                // T.
                var settingsType = ReflectionTypeHandler.Instance.GetType(type, typeof(Vector3Value_BaseType));
                if(settingsType != null) 
                {
                    object newValue = ReflectionTypeHandler.Instance.CreateInstance(settingsType.MakeGenericType(new System.Type[] { typeof(T) } ));
                    // A resolved type that is not a Vector3 source for this T is handled like an
                    // unknown name: the value source is used and `type` is rewritten.
                    if(newValue is Vector3Value_BaseType<T>) 
                    { 
                        settings = (Vector3Value_BaseType<T>)newValue; 
                        settings.SetData(oldData); 
                    }
                    else { settings = new Vector3Value_ValueType<T>(); settings.SetData(oldData); type = settings.GetGenericTypeName(); }
                }
                else { settings = new Vector3Value_ValueType<T>(); settings.SetData(oldData); type = settings.GetGenericTypeName(); }
            }
        }
    }
}
