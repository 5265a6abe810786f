/*
 * Rotates a game object through its Rigidbody, writing rigidbody.rotation directly or calling
 * MoveRotation depending on the chosen rotation function. InitMover must run first, because it
 * caches the Rigidbody on the mover instance that every other call reads. ChangeRotation composes
 * the Euler change onto the current rotation, while SetRotation and LookAt replace the rotation
 * outright. IsRigidbody reports true whether or not the component exists.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Rigidbody", "Uses a 'Rigidbody' component for changes.")]
    public class RigidbodyRotateComponentType : BaseRotateComponentType
    {
		/// <summary>
		/// Only Set and MoveRotation are handled below; any other value leaves the rotation
		/// unchanged.
		/// </summary>
		[EditorHelp("Rotation Function", "Select how the rigidbody will rotate:\n- Set: Set rigidbody.rotation.\n- Move Rotation: Uses rigidbody.MoveRotation function.", "")]
		public RigidbodyRotationType rigidbodyType = RigidbodyRotationType.MoveRotation;

        public override string ToString()
        {
            return "Rigidbody";
		}

		public override bool IsRigidbody
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Without a Rigidbody, every rotation call on this type does nothing.
		/// </summary>
		public override void InitMover(RotateComponentSettings.Instance mover)
		{
			mover.rigidbody = mover.gameObject.GetComponent<Rigidbody>();
		}

		public override void ChangeRotation(RotateComponentSettings.Instance mover, Vector3 rotationChange)
		{
			if (null != mover.rigidbody)
			{
				// Set changes rotation at once; MoveRotation is interpolated by physics.
				if (RigidbodyRotationType.Set == rigidbodyType)
				{
					// Right-multiplying applies the change in the body's local space, so (0, 90,
					// 0) turns it 90 degrees about its own up axis.
					mover.rigidbody.rotation *= Quaternion.Euler(rotationChange);
				}
				else if (RigidbodyRotationType.MoveRotation == rigidbodyType)
				{
					mover.rigidbody.MoveRotation(mover.rigidbody.rotation * Quaternion.Euler(rotationChange));
				}
			}
		}

		public override void SetRotation(RotateComponentSettings.Instance mover, Vector3 rotation)
		{
			if (null != mover.rigidbody)
			{
				if (RigidbodyRotationType.Set == rigidbodyType)
				{
					// Unlike ChangeRotation, these angles are absolute, so (0, 90, 0) gives the
					// same orientation whatever the current one is.
					mover.rigidbody.rotation = Quaternion.Euler(rotation);
				}
				else if (RigidbodyRotationType.MoveRotation == rigidbodyType)
				{
					mover.rigidbody.MoveRotation(Quaternion.Euler(rotation));
				}
			}
		}

		/// <summary>
		/// The position holds Euler angles computed by Instance.LookAt.
		/// </summary>
		public override void LookAt(RotateComponentSettings.Instance mover, Vector3 position, Vector3 worldUp)
		{
			if (null != mover.rigidbody)
			{
				if (RigidbodyRotationType.Set == rigidbodyType)
				{
					mover.rigidbody.rotation = Quaternion.Euler(position);
				}
				else if (RigidbodyRotationType.MoveRotation == rigidbodyType)
				{
					mover.rigidbody.MoveRotation(Quaternion.Euler(position));
				}
			}
        }
	}
}
