/*
 * Base for rotation strategies with no-op defaults: RotateComponentSettings.Instance calls
 * InitMover once from its constructor, then routes every rotate request through ChangeRotation,
 * SetRotation or LookAt on the selected subclass.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	public abstract class BaseRotateComponentType : BaseTypeData
	{
		public virtual bool IsRigidbody
		{
			get
			{
				return false;
			}
		}

		public virtual void InitMover(RotateComponentSettings.Instance mover)
		{
		}

		public virtual void ChangeRotation(RotateComponentSettings.Instance mover, Vector3 rotationChange)
		{
		}
		public virtual void SetRotation(RotateComponentSettings.Instance mover, Vector3 rotation)
		{
		}

		public virtual void LookAt(RotateComponentSettings.Instance mover, Vector3 position, Vector3 worldUp)
		{
		}
	}
}
