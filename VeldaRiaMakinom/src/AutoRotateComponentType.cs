/*
 * Rotation strategy that prefers physics: InitMover caches the object's Rigidbody once, and each
 * rotate call then goes through Rigidbody.MoveRotation if one was found, or writes
 * transform.rotation otherwise. IsRigidbody is true for this type, so
 * RotateComponentSettings.Instance.IsRigidbody depends only on whether the cached component
 * exists.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Auto", "Looks for a movement component in the order 'Rigidbody' > 'Transform'. 'Transform' will use 'Set', 'Rigidbody' will use the 'Move Rotation' function.")]
    public class AutoRotateComponentType : BaseRotateComponentType
    {
        public override string ToString()
        {
            return "Auto";
		}

		public override bool IsRigidbody
		{
			get
			{
				return true;
			}
		}

		public override void InitMover(RotateComponentSettings.Instance mover)
		{
			mover.rigidbody = mover.gameObject.GetComponent<Rigidbody>();
		}

		public override void ChangeRotation(RotateComponentSettings.Instance mover, Vector3 rotationChange)
		{
			if (null != mover.rigidbody)
			{
				// Right-multiplying applies the Euler delta in the body's local frame, relative to
				// its current rotation.
				mover.rigidbody.MoveRotation(mover.rigidbody.rotation * Quaternion.Euler(rotationChange));
			}
			else
			{
				mover.gameObject.transform.rotation *= Quaternion.Euler(rotationChange);
			}
		}

		public override void SetRotation(RotateComponentSettings.Instance mover, Vector3 rotation)
		{
			if (null != mover.rigidbody)
			{
				// Moves directly to the target orientation given by the Euler angles.
				mover.rigidbody.MoveRotation(Quaternion.Euler(rotation));
			}
			else
			{
				mover.gameObject.transform.rotation = Quaternion.Euler(rotation);
			}
		}

		public override void LookAt(RotateComponentSettings.Instance mover, Vector3 position, Vector3 worldUp)
		{
			if (null != mover.rigidbody)
			{
				// position already holds Euler angles prepared by
				// RotateComponentSettings.Instance.LookAt, so worldUp is not needed here.
				mover.rigidbody.MoveRotation(Quaternion.Euler(position));
			}
			else
			{
				mover.gameObject.transform.rotation = Quaternion.Euler(position);
			}
		}
	}
}
