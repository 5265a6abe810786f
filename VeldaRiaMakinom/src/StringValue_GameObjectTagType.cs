/*
 * Returns the tag of the game object that `objectOrigin` selects for the call. NeedsCall keeps the
 * base default of true because the object is resolved from the call.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Game Object Tag", "The tag of a game object.", listName="Game Object/Game Object Tag")]
    public class StringValue_GameObjectTagType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        public T objectOrigin = new T();

        public override bool Equals(object obj)
        {
            StringValue_GameObjectTagType<T> type = obj as StringValue_GameObjectTagType<T>;
            if(type != null) { return objectOrigin.Equals(type.objectOrigin); }
            else { return false; }
        }
        public override string GetValue(IDataCall call) 
        {
            GameObject gameObject = objectOrigin.GetObject(call);
            // When no object is found, the result is "" rather than null.
            if(gameObject != null) { return gameObject.tag; }
            else { return ""; }
        }
        /// <summary>
        /// Equality and this description both depend only on the object selection.
        /// </summary>
        public override string ToString() { return "Tag("+objectOrigin.ToString()+")"; }
    }
}
