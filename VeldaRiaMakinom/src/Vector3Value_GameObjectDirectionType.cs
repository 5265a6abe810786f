/*
 * Computes a direction between two selected game objects by passing their world positions to
 * VectorHelper.GetDirection. NeedsCall keeps the base default of true because both objects are
 * resolved from the call.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Game Object Direction", "The direction from one game object to another (i.e. subtracts the game object's position from the other object's position).", listName="Game Object/Game Object Direction")]
    public class Vector3Value_GameObjectDirectionType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorTitleLabel("From Game Object")]
        public T usedObject = new T();
        [EditorTitleLabel("To Game Object")]
        public T usedObject2 = new T();

        public override Vector3 GetValue(IDataCall call) 
        {
            var gameObject = usedObject.GetObject(call);
            var gameObject2 = usedObject2.GetObject(call);
            // Both objects must be found; if either is missing, the result is Vector3.zero, the
            // same as for two objects at the same spot.
            if(gameObject != null && gameObject2 != null) { return VectorHelper.GetDirection(gameObject.transform.position, gameObject2.transform.position); }
            else { return Vector3.zero; }
        }
        /// <summary>
        /// For example, two selections describe themselves as "A to B".
        /// </summary>
        public override string ToString() { return usedObject.ToString()+" to "+usedObject2.ToString(); }
    }
}
