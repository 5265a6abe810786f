/*
 * Moves an object by writing its transform's world position directly, with no component lookup and
 * no physics or collision checks.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Transform", "The move change will be added to the transform's position.")]
    public class TransformMoveComponentType : BaseMoveComponentType
    {
        public TransformMoveComponentType()
        { }

        public override string ToString()
        {
            return "Transform";
        }

        public override void ChangePosition(MoveComponentSettings.Instance mover, Vector3 positionChange)
        {
            // Needs a non-null game object on the mover, since nothing is cached or checked here.
            mover.gameObject.transform.position += positionChange;
        }

        public override void SetPosition(MoveComponentSettings.Instance mover, Vector3 position)
        {
            mover.gameObject.transform.position = position;
        }
    }
}
