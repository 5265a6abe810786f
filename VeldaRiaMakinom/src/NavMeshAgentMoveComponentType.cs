/*
 * Moves an object only through its NavMeshAgent, and only while the agent is enabled and on a nav
 * mesh; otherwise both calls do nothing.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Nav Mesh Agent", "A 'NavMeshAgent' component will be moved.")]
    public class NavMeshAgentMoveComponentType : BaseMoveComponentType
    {
        public NavMeshAgentMoveComponentType()
        { }

        public override string ToString()
        {
            return "Nav Mesh Agent";
        }

        public override void InitMover(MoveComponentSettings.Instance mover)
        {
            // Needs a non-null game object. A missing agent leaves the field null, which turns
            // every move into a no-op.
            mover.navMeshAgent = mover.gameObject.GetComponent<NavMeshAgent>();
        }

        public override void ChangePosition(MoveComponentSettings.Instance mover, Vector3 positionChange)
        {
            if (mover.navMeshAgent != null && mover.navMeshAgent.enabled && mover.navMeshAgent.isOnNavMesh)
                mover.navMeshAgent.Move(positionChange);
        }

        public override void SetPosition(MoveComponentSettings.Instance mover, Vector3 position)
        {
            // Warp teleports the agent to the target, whereas ChangePosition moves it by an
            // offset.
            if (mover.navMeshAgent != null && mover.navMeshAgent.enabled && mover.navMeshAgent.isOnNavMesh)
                mover.navMeshAgent.Warp(position);
        }
    }
}
