/*
 * Reads the velocity recorded by an ObjectChanges component on the selected game object. It
 * returns Vector3.zero when the object or the component is missing.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Game Object Velocity", "The velocity of a game object.\nUses 'Object Changes' components on the game object (added in 'Auto' mode if not already available) to get the current velocity.", listName="Game Object/Game Object Velocity")]
    public class Vector3Value_GameObjectVelocityType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        public T usedObject = new T();

        public override Vector3 GetValue(IDataCall call) 
        {
            var value = Vector3.zero;
            var gameObject = usedObject.GetObject(call);
            if(gameObject != null) 
            {
                // The velocity is only read when ComponentHelper returns a component; otherwise
                // the zero start value is kept.
                var objectChanges = ComponentHelper.Get<ObjectChanges>(gameObject);
                if(objectChanges != null) 
                {
                    // Using schematic
                    if(call is Schematic) { value = objectChanges.GetChanges(((Schematic)call).UpdateType).velocity; }
                    // Not using schematic, using default update type
                    else { value = objectChanges.Velocity; }
                }
            }
            return value;
        }
        public override string ToString() { return usedObject.ToString(); }
    }
}
