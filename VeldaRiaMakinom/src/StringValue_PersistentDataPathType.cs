/*
 * Builds a path under Unity's Application.persistentDataPath from a configured relative part; it
 * never uses the call.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Persistent Data Path", "A path based on the persistent data folder (Application.persistentDataPath + defined path).", listName="Path/Persistent Data Path")]
    public class StringValue_PersistentDataPathType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorHelp("Path", "The path added to Application.persistentDataPath.", ""), EditorInfo(isVariableField = true), EditorWidth(true, hideName = true, noHorizontal = true), EditorHide]
        public string value = "";

        public override bool NeedsCall { get { return false; } }
        public override bool Equals(object obj)
        {
            StringValue_PersistentDataPathType<T> original = obj as StringValue_PersistentDataPathType<T>;
            if(original != null) { return value == original.value; }
            else { return false; }
        }
        /// <summary>
        /// This is plain concatenation with no separator added, so `value` needs its own leading
        /// slash. For example, "/save1.dat" yields persistentDataPath followed by "/save1.dat", and
        /// an empty `value` yields the folder alone.
        /// </summary>
        public override string GetValue(IDataCall call) { return (Application.persistentDataPath)+value; }
        /// <summary>
        /// Shows only the relative part, not the full resolved path.
        /// </summary>
        public override string ToString() { return value; }
    }
}
