/*
 * Returns one of six fixed unit directions picked by an enum setting.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Direction", "A direction (e.g. up).", listName="Value/Direction")]
    public class Vector3Value_DirectionType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorHelp("Direction", "Select the direction that will be used:\n- Up: X=0, Y=1, Z=0.\n- Down: X=0, Y=-1, Z=0.\n- Forward: X=0, Y=0, Z=1.\n- Back: X=0, Y=0, Z=-1.\n- Right: X=1, Y=0, Z=0.\n- Left: X=-1, Y=0, Z=0.", "")]
        public Vector3Direction direction = Vector3Direction.Up;

        public Vector3Value_DirectionType() { }
        /// <summary>
        /// Used by the Vector3Value(Vector3Direction) constructor.
        /// </summary>
        public Vector3Value_DirectionType(Vector3Direction direction) { this.direction = direction; }

        public override bool NeedsCall { get { return false; } }
        public override Vector3 GetValue(IDataCall call) 
        {
            // For example, Left gives (-1, 0, 0) and Forward gives (0, 0, 1). Any enum value
            // outside the six checked here falls through to Vector3.zero.
            if(Vector3Direction.Up == direction) { return Vector3.up; }
            else if(Vector3Direction.Down == direction) { return Vector3.down; }
            else if(Vector3Direction.Forward == direction) { return Vector3.forward; }
            else if(Vector3Direction.Back == direction) { return Vector3.back; }
            else if(Vector3Direction.Right == direction) { return Vector3.right; }
            else if(Vector3Direction.Left == direction) { return Vector3.left; }
            else { return Vector3.zero; }
        }
        /// <summary>
        /// The description is just the enum name, such as "Up".
        /// </summary>
        public override string ToString() { return direction.ToString(); }
    }
}
