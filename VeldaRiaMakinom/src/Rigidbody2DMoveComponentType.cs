/*
 * Moves a GameObject through its Rigidbody2D using one of three move functions picked in the
 * editor. InitMover looks up the component once and stores it on the mover instance.
 * ChangePosition, SetPosition and ZeroMove act only through that stored reference, so they do
 * nothing until InitMover has run or when the object has no Rigidbody2D.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Rigidbody 2D", "A 'Rigidbody2D' component will be moved.")]
    public class Rigidbody2DMoveComponentType : BaseMoveComponentType
    {
        public Rigidbody2DMoveComponentType()
        {

        }

        /// <summary>
        /// The choice changes how each method treats its vector: Set and MovePosition treat it as a
        /// position, while Velocity uses it as a speed.
        /// </summary>
        [EditorHelp("Move Function", "Select how the rigidbody will move:\n- Set: Set rigidbody.position.\n- Move Position: Uses rigidbody.MovePosition function.\n- Velocity: Sets rigidbody.velocity")]
        public RigidbodyMoveType rigidbodyType = RigidbodyMoveType.MovePosition;

        public override string ToString()
        {
            return "Rigidbody 2D";
        }

        public override bool IsRigidbody { get { return true; } }

        public override void InitMover(MoveComponentSettings.Instance mover)
        {
            mover.rigidbody2D = mover.gameObject.GetComponent<Rigidbody2D>();
        }

        public override void ChangePosition(MoveComponentSettings.Instance mover, Vector3 positionChange)
        {
            if (mover.rigidbody2D != null)
            {
                if (rigidbodyType == RigidbodyMoveType.Set)
                {
                    // The target is the transform position plus the change, e.g. (1,2,0) +
                    // (0.5,0,0) places the body at (1.5,2). Z is dropped when the Vector3 is
                    // converted to the Vector2 property.
                    mover.rigidbody2D.position = mover.gameObject.transform.position + positionChange;
                }
                else if (RigidbodyMoveType.MovePosition == rigidbodyType)
                {
                    mover.rigidbody2D.MovePosition(mover.gameObject.transform.position + positionChange);
                }
                else if (RigidbodyMoveType.Velocity == rigidbodyType)
                {
                    // In Velocity mode the change is not added to the position but assigned as the
                    // body's velocity, with z dropped.
                    mover.rigidbody2D.velocity = positionChange;
                }
            }
        }

        public override void SetPosition(MoveComponentSettings.Instance mover, Vector3 position)
        {
            if (mover.rigidbody2D != null)
            {
                if (rigidbodyType == RigidbodyMoveType.Set)
                {
                    mover.rigidbody2D.position = position;
                }
                else if (RigidbodyMoveType.MovePosition == rigidbodyType ||
                    RigidbodyMoveType.Velocity == rigidbodyType)
                {
                    // Velocity mode has no absolute form, so an absolute target goes through
                    // MovePosition as well.
                    mover.rigidbody2D.MovePosition(position);
                }
            }
        }

        public override void ZeroMove(MoveComponentSettings.Instance mover)
        {
            // Only Velocity mode leaves a stored velocity behind, so only that mode is reset to
            // zero here.
            if (mover.rigidbody2D != null && RigidbodyMoveType.Velocity == rigidbodyType)
            {
                mover.rigidbody2D.velocity = Vector3.zero;
            }
        }
    }
}
