/*
 * Returns the name of the scene that is active at the moment of the read.
 */
using UnityEngine.SceneManagement;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Scene Name", "The name of the active scene.", listName="Value/Scene Name")]
    public class StringValue_SceneNameType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        public override bool NeedsCall { get { return false; } }
        /// <summary>
        /// With no fields, any two instances of this type are equal.
        /// </summary>
        public override bool Equals(object obj) { return (obj is StringValue_SceneNameType<T>); }
        /// <summary>
        /// The scene is looked up on every call, so the result changes after a scene switch.
        /// </summary>
        public override string GetValue(IDataCall call) { return SceneManager.GetActiveScene().name; }
        public override string ToString() { return "Scene Name"; }
    }
}
