/*
 * Base for the movement strategies that MoveComponentSettings.Instance calls into. Every member
 * defaults to doing nothing or returning false, so a subtype overrides only the moves it supports.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
    [Serializable]
    public abstract class BaseMoveComponentType : BaseTypeData
    {
        public virtual bool IsRigidbody
        {
            get { return false; }
        }

        public virtual void InitMover(MoveComponentSettings.Instance mover)
        {
        }

        public virtual void ChangePosition(MoveComponentSettings.Instance mover, Vector3 positionChange)
        {
        }

        public virtual void SetPosition(MoveComponentSettings.Instance mover, Vector3 position)
        {
        }

        public virtual void ZeroMove(MoveComponentSettings.Instance mover)
        {
        }
    }
}
