/*
 * Moves a game object through the first movement component it finds, and moves the transform
 * directly when none is usable. InitMover caches at most one component on the mover instance.
 * ChangePosition and SetPosition then check those cached fields in the same order on every call.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Auto", "Looks for a movement component in the order 'Character Controller' > 'Rigidbody (3D > 2D)' > 'Nav Mesh Agent' > 'Transform'. 'Rigidbody' will use the 'Move Position' function.")]
    public class AutoMoveComponentType : BaseMoveComponentType
    {
        public AutoMoveComponentType()
        { }

        public override string ToString()
        {
            return "Auto";
        }

        /// <summary>
        /// Returns true, so the mover instance counts as rigidbody-driven whenever it also cached a
        /// 3D or 2D rigidbody.
        /// </summary>
        public override bool IsRigidbody
        {
            get { return true; }
        }

        public override void InitMover(MoveComponentSettings.Instance mover)
        {
            // A null game object skips the lookup entirely.
            if (mover.gameObject != null)
            {
                mover.characterController = mover.gameObject.GetComponent<CharacterController>();
                // Each lookup runs only if the previous one found nothing. Once a Character
                // Controller is found, rigidbody, rigidbody2D and navMeshAgent are never assigned.
                if (mover.characterController == null)
                {
                    mover.rigidbody = mover.gameObject.GetComponent<Rigidbody>();
                    if (mover.rigidbody == null)
                    {
                        mover.rigidbody2D = mover.gameObject.GetComponent<Rigidbody2D>();
                        if (mover.rigidbody2D == null)
                            mover.navMeshAgent = mover.gameObject.GetComponent<NavMeshAgent>();
                    }
                }
            }
        }

        /// <summary>
        /// Rigidbody2D.MovePosition takes a Vector2, so the z part of the target is dropped for 2D
        /// bodies.
        /// </summary>
        public override void ChangePosition(MoveComponentSettings.Instance mover, Vector3 positionChange)
        {
            // A disabled Character Controller is skipped. Because the other fields were never
            // looked up in that case, the move falls through to the transform branch.
            if (mover.characterController != null && mover.characterController.enabled)
                mover.characterController.Move(positionChange);
            else if (mover.rigidbody != null)
                mover.rigidbody.MovePosition(mover.gameObject.transform.position + positionChange);
            else if (mover.rigidbody2D != null)
                mover.rigidbody2D.MovePosition(mover.gameObject.transform.position + positionChange);
            else if (mover.navMeshAgent != null && mover.navMeshAgent.enabled && mover.navMeshAgent.isOnNavMesh)
                mover.navMeshAgent.Move(positionChange);
            else
                mover.gameObject.transform.position += positionChange;
        }

        public override void SetPosition(MoveComponentSettings.Instance mover, Vector3 position)
        {
            // Moves the controller by the target minus the current transform position instead of
            // setting its position directly.
            if (mover.characterController != null && mover.characterController.enabled)
                mover.characterController.Move(position - mover.gameObject.transform.position);
            else if (mover.rigidbody != null)
                mover.rigidbody.MovePosition(position);
            else if (mover.rigidbody2D != null)
                mover.rigidbody2D.MovePosition(position);
            else if (mover.navMeshAgent != null && mover.navMeshAgent.enabled && mover.navMeshAgent.isOnNavMesh)
                mover.navMeshAgent.Warp(position);
            else
                mover.gameObject.transform.position = position;
        }
    }
}
