/*
 * Builds a path under Unity's Application.dataPath from a configured relative part; it never uses
 * the call.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Data Path", "A path based on the game data folder (Application.dataPath + defined path).", listName="Path/Data Path")]
    public class StringValue_DataPathType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorHelp("Path", "The path added to Application.dataPath.", ""), EditorInfo(isVariableField = true), EditorWidth(true, hideName = true, noHorizontal = true), EditorHide]
        public string value = "";

        public override bool NeedsCall { get { return false; } }
        public override bool Equals(object obj)
        {
            StringValue_DataPathType<T> original = obj as StringValue_DataPathType<T>;
            if(original != null) { return value == original.value; }
            else { return false; }
        }
        /// <summary>
        /// This is plain concatenation with no separator added, so `value` needs its own leading
        /// slash. For example, "/Saves" yields dataPath followed by "/Saves", and an empty `value`
        /// yields dataPath alone.
        /// </summary>
        public override string GetValue(IDataCall call) { return (Application.dataPath)+value; }
        /// <summary>
        /// Shows only the relative part, not the full resolved path.
        /// </summary>
        public override string ToString() { return value; }
    }
}
