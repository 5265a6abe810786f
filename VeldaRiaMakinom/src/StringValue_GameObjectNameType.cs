/*
 * Returns the name of the game object that `objectOrigin` selects for the call. NeedsCall keeps
 * the base default of true because the object is resolved from the call.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Game Object Name", "The name of a game object.", listName="Game Object/Game Object Name")]
    public class StringValue_GameObjectNameType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        public T objectOrigin = new T();

        public override bool Equals(object obj)
        {
            StringValue_GameObjectNameType<T> type = obj as StringValue_GameObjectNameType<T>;
            if(type != null) { return objectOrigin.Equals(type.objectOrigin); }
            else { return false; }
        }
        public override string GetValue(IDataCall call) 
        {
            GameObject gameObject = objectOrigin.GetObject(call);
            // When no object is found, the result is "" rather than null.
            if(gameObject != null) { return gameObject.name; }
            else { return ""; }
        }
        /// <summary>
        /// Equality and this description both depend only on the object selection.
        /// </summary>
        public override string ToString() { return "Name("+objectOrigin.ToString()+")"; }
    }
}
