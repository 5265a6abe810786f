/*
 * Returns Unity's current 3D physics gravity; the call is ignored.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Gravity 3D", "The 3D physics gravity.", listName="Physics/Gravity 3D")]
    public class Vector3Value_Gravity3DType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        public override bool NeedsCall { get { return false; } }
        /// <summary>
        /// The value is read on each call, so later changes to the gravity setting show up here.
        /// </summary>
        public override Vector3 GetValue(IDataCall call) { return Physics.gravity; }
        public override string ToString() { return "Gravity 3D"; }
    }
}
