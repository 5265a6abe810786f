/*
 * Moves an object only through its Character Controller. If the component is missing or disabled,
 * both move calls do nothing and nothing else is tried.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Character Controller", "A 'Character Controller' component will be moved.")]
    public class CharacterControllerMoveComponentType : BaseMoveComponentType
    {
        public CharacterControllerMoveComponentType()
        { }

        public override string ToString()
        {
            return "Character Controller";
        }

        public override void InitMover(MoveComponentSettings.Instance mover)
        {
            // Needs a non-null game object, because GetComponent is called on it without a check.
            mover.characterController = mover.gameObject.GetComponent<CharacterController>();
        }

        public override void ChangePosition(MoveComponentSettings.Instance mover, Vector3 positionChange)
        {
            if (mover.characterController != null && mover.characterController.enabled)
                mover.characterController.Move(positionChange);
        }

        public override void SetPosition(MoveComponentSettings.Instance mover, Vector3 position)
        {
            // SetPosition becomes a relative Move by the target minus the current transform
            // position, so collisions can stop the object short of the target.
            if (mover.characterController != null && mover.characterController.enabled)
                mover.characterController.Move(position - mover.gameObject.transform.position);
        }
    }
}
