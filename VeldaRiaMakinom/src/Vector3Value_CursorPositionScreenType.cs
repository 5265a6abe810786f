/*
 * Returns the cursor's current screen position as a Vector3; it never uses the call.
 */
using UnityEngine;
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Cursor Position (Screen)", "The position of the cursor on the screen.", listName="Value/Cursor Position (Screen)")]
    public class Vector3Value_CursorPositionScreenType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        public override bool NeedsCall { get { return false; } }
        /// <summary>
        /// The position is read fresh on every call, so no value is kept between reads.
        /// </summary>
        public override Vector3 GetValue(IDataCall call) { return (Vector3)Control.MousePosition; }
        public override string ToString() { return "Cursor Position (Screen)"; }
    }
}
