/*
 * Moves a GameObject through its 3D Rigidbody, using the move function set in the editor.
 * InitMover fetches the Rigidbody once and keeps it on the mover instance. Later position calls
 * read that reference and skip all work while it is null, so InitMover has to be called before
 * they can have any effect.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Rigidbody", "A 'Rigidbody' component will be moved.")]
    public class RigidbodyMoveComponentType : BaseMoveComponentType
    {
        public RigidbodyMoveComponentType()
        {

        }

        /// <summary>
        /// Set and MovePosition read the vector as a position, while Velocity reads a position
        /// change as a velocity.
        /// </summary>
        [EditorHelp("Move Function", "Select how the rigidbody will move:\n- Set: Set rigidbody.position.\n- Move Position: Uses rigidbody.MovePosition function.\n- Velocity: Sets rigidbody.velocity")]
        public RigidbodyMoveType rigidbodyType = RigidbodyMoveType.MovePosition;

        public override string ToString()
        {
            return "Rigidbody";
        }

        public override bool IsRigidbody { get { return true; } }

        public override void InitMover(MoveComponentSettings.Instance mover)
        {
            mover.rigidbody = mover.gameObject.GetComponent<Rigidbody>();
        }

        public override void ChangePosition(MoveComponentSettings.Instance mover, Vector3 positionChange)
        {
            if (mover.rigidbody != null)
            {
                if (rigidbodyType == RigidbodyMoveType.Set)
                {
                    // The new position is the transform position plus the change, e.g. (0,1,0) +
                    // (2,0,0) gives (2,1,0), and the body is teleported there.
                    mover.rigidbody.position = mover.gameObject.transform.position + positionChange;
                }
                else if (RigidbodyMoveType.MovePosition == rigidbodyType)
                {
                    mover.rigidbody.MovePosition(mover.gameObject.transform.position + positionChange);
                }
                else if (RigidbodyMoveType.Velocity == rigidbodyType)
                {
                    // Here the change becomes the body's velocity in full, with nothing added to
                    // the current position.
                    mover.rigidbody.velocity = positionChange;
                }
            }
        }

        public override void SetPosition(MoveComponentSettings.Instance mover, Vector3 position)
        {
            if (mover.rigidbody != null)
            {
                if (rigidbodyType == RigidbodyMoveType.Set)
                {
                    mover.rigidbody.position = position;
                }
                else if (RigidbodyMoveType.MovePosition == rigidbodyType ||
                    RigidbodyMoveType.Velocity == rigidbodyType)
                {
                    // An absolute position cannot be expressed as a velocity, so Velocity mode
                    // also moves with MovePosition here.
                    mover.rigidbody.MovePosition(position);
                }
            }
        }

        public override void ZeroMove(MoveComponentSettings.Instance mover)
        {
            // Set and MovePosition keep no velocity of their own, so only Velocity mode needs
            // clearing.
            if (mover.rigidbody != null && RigidbodyMoveType.Velocity == rigidbodyType)
            {
                mover.rigidbody.velocity = Vector3.zero;
            }
        }
    }
}
