/*
 * Reads a position, rotation or scale from the game objects that `usedObject` selects, using the
 * settings in `transformValue`.
 */
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Game Object", "The position, rotation or scale of a game object.", listName="Game Object/Game Object")]
    public class Vector3Value_GameObjectType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        public T usedObject = new T();
        public TransformVector3 transformValue = new TransformVector3();
        
        public override UnityEngine.Vector3 GetValue(IDataCall call) 
        {
            // The selection may return several objects, and all of them are handed to the
            // transform reader.
            List<UnityEngine.GameObject> gameObjects = usedObject.GetObjects(call);
            var value = transformValue.GetValue(gameObjects, call);
            // The list goes back to the shared pool only after the value has been read. It must
            // not be used after this line, and moving this line earlier would hand out a list that
            // is still being read.
            Maki.Pooling.GameObjectLists.Add(gameObjects);
            return value;
        }
        public override string ToString() { return usedObject.ToString()+"("+transformValue.ToString()+")"; }
    }
}
