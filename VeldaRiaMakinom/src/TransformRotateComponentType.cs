/*
 * Rotation strategy that writes only the Transform: with Set it multiplies or assigns world or
 * local rotation, with Rotate it calls Transform.Rotate. No component is cached, and IsRigidbody
 * stays at the base false.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Transform", "Uses the game object's 'Transform' for changes.")]
    public class TransformRotateComponentType : BaseRotateComponentType
    {
		[EditorHelp("Rotation Function", "Select how the transform will rotate:\n- Set: Set the rotation of the transform directly.\n- Rotate: Uses transform.Rotate function (can lead to reversing axes, e.g. rotating X around 90 can cause Y or Z to change from 0 to 180).", "")]
		public TransformRotationType transformType = TransformRotationType.Set;
		[EditorHelp("Local Rotation", "Set the local rotation of the transform.\nThis can be useful when changing the rotation of mounted game objects.", "")]
		[EditorCondition("transformType", TransformRotationType.Set)]
		[EditorEndCondition]
		public bool transformLocal = false;

        public override string ToString()
        {
            return "Transform";
		}

		public override void InitMover(RotateComponentSettings.Instance mover)
		{
		}

		public override void ChangeRotation(RotateComponentSettings.Instance mover, Vector3 rotationChange)
		{
			// Any transformType other than Set or Rotate leaves the object unchanged.
			if (TransformRotationType.Set == transformType)
			{
				if (transformLocal)
				{
					// Right-multiplying applies the delta around the object's own axes.
					mover.gameObject.transform.localRotation *= Quaternion.Euler(rotationChange);
				}
				else
				{
					mover.gameObject.transform.rotation *= Quaternion.Euler(rotationChange);
				}
			}
			else if (TransformRotationType.Rotate == transformType)
			{
				// Transform.Rotate with one argument turns around the object's local axes.
				mover.gameObject.transform.Rotate(rotationChange);
			}
		}

		public override void SetRotation(RotateComponentSettings.Instance mover, Vector3 rotation)
		{
			if (TransformRotationType.Set == transformType)
			{
				if (transformLocal)
				{
					mover.gameObject.transform.localRotation = Quaternion.Euler(rotation);
				}
				else
				{
					mover.gameObject.transform.rotation = Quaternion.Euler(rotation);
				}
			}
			else if (TransformRotationType.Rotate == transformType)
			{
				// Rotate takes a delta, so the target is turned into one against the current world
				// Euler angles, e.g. current (0,90,0) and target (0,120,0) rotate by (0,30,0).
				mover.gameObject.transform.Rotate(rotation - mover.gameObject.transform.eulerAngles);
			}
		}

		public override void LookAt(RotateComponentSettings.Instance mover, Vector3 position, Vector3 worldUp)
		{
			// Look-at sets the rotation directly whatever transformType is; position holds Euler
			// angles already computed by the Instance.
			if (transformLocal)
			{
				mover.gameObject.transform.localRotation = Quaternion.Euler(position);
			}
			else
			{
				mover.gameObject.transform.rotation = Quaternion.Euler(position);
			}
		}
	}
}
