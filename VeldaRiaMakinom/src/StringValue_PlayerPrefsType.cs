/*
 * Reads a string stored in Unity PlayerPrefs; `value` holds the key, not the text.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Player Prefs", "The string value of a PlayerPrefs variable.", listName="Variable/Player Prefs")]
    public class StringValue_PlayerPrefsType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorHelp("PlayerPrefs Key", "The key (name) of a string PlayerPrefs variable that holds the value that will be used.", ""), EditorInfo(isVariableField = true), EditorWidth(true, hideName = true, noHorizontal = true), EditorHide]
        public string value = "";

        public override bool NeedsCall { get { return false; } }
        public override bool Equals(object obj)
        {
            StringValue_PlayerPrefsType<T> original = obj as StringValue_PlayerPrefsType<T>;
            if(original != null) { return value == original.value; }
            else { return false; }
        }
        /// <summary>
        /// PlayerPrefs.GetString returns "" when the key does not exist, so a missing key and a
        /// stored empty string look the same. The lookup runs on every read, so it always reflects
        /// the current stored value.
        /// </summary>
        public override string GetValue(IDataCall call) { return PlayerPrefs.GetString(value); }
        /// <summary>
        /// Equality compares keys only.
        /// </summary>
        public override string ToString() { return value + " (PlayerPrefs)"; }
    }
}
