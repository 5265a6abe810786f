/*
 * Returns Unity's current 2D physics gravity as a Vector3.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Gravity 2D", "The 2D physics gravity.", listName="Physics/Gravity 2D")]
    public class Vector3Value_Gravity2DType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        public override bool NeedsCall { get { return false; } }
        /// <summary>
        /// Physics2D.gravity is a Vector2, so the cast gives z = 0.
        /// </summary>
        public override Vector3 GetValue(IDataCall call) { return (Vector3)Physics2D.gravity; }
        public override string ToString() { return "Gravity 2D"; }
    }
}
