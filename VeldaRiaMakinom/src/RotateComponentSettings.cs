/*
 * Serializable rotation configuration: a selected rotation strategy, axis locks and a 2D flag.
 * CreateInstance binds it to a game object as an Instance, whose constructor lets the strategy
 * cache components; each Instance call applies the locks first and then delegates to the strategy.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [System.Serializable]
    public class RotateComponentSettings : BaseData
    {
		[EditorHelp("Rotate Component", "Select how the object will be rotated:", "")]
		[EditorInfo(settingBaseType = typeof(BaseRotateComponentType), settingAutoSetup = "settings")]
		public string type = typeof(AutoRotateComponentType).ToString();
		public BaseRotateComponentType settings = new AutoRotateComponentType();

		[EditorHelp("Is 2D Look At", "Rotate a 2D game object, only rotating on the Z-axis.\nEnsures that 'look at' rotations are correct.")]
		public bool is2DLookAt = false;
		[EditorHelp("Lock Rotation", "Enable the axes the game object should not rotate on.", "")]
		public AxisBool lockAxis = new AxisBool();

		public override void EditorAutoSetup(string fieldName)
		{
			if("settings" == fieldName)
			{
				// If the type string no longer matches, a strategy is created by reflection and
				// given the old data; on failure Auto is used and type is rewritten.
				if (!settings.IsType(type))
				{
					var update = settings.GetData();
					System.Object instance = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseRotateComponentType));
					if (instance is BaseRotateComponentType)
					{
						settings = (BaseRotateComponentType)instance;
						settings.SetData(update);
					}
					else
					{
						settings = new AutoRotateComponentType();
						settings.SetData(update);
						type = settings.GetType().ToString();
					}
				}
			}
		}

		public override string ToString()
		{
			return settings.ToString();
		}

		public virtual RotateComponentSettings.Instance CreateInstance(GameObject gameObject)
		{
			return new RotateComponentSettings.Instance(this, gameObject);
		}

		public virtual void DoChangeLock(ref Vector3 rotationChange)
		{
			// Locked axes are zeroed in the delta, e.g. (10,20,30) with Y locked becomes
			// (10,0,30).
			if (lockAxis.x)
			{
				rotationChange.x = 0;
			}
			if (lockAxis.y)
			{
				rotationChange.y = 0;
			}
			if (lockAxis.z)
			{
				rotationChange.z = 0;
			}
		}
		public void DoSetLock(ref Vector3 rotation, GameObject gameObject)
		{
			// Locked axes take the object's current world Euler angle, e.g. target (0,90,0) with Y
			// locked and current Y 45 becomes (0,45,0).
			if (lockAxis.x)
			{
				rotation.x = gameObject.transform.eulerAngles.x;
			}
			if (lockAxis.y)
			{
				rotation.y = gameObject.transform.eulerAngles.y;
			}
			if (lockAxis.z)
			{
				rotation.z = gameObject.transform.eulerAngles.z;
			}
		}

		public class Instance
		{
			public RotateComponentSettings settings = null;

			public GameObject gameObject = null;
			public Rigidbody rigidbody = null;

			public Instance(RotateComponentSettings settings, GameObject gameObject)
			{
				this.settings = settings;

				this.gameObject = gameObject;

				this.settings.settings.InitMover(this);
			}

			public bool IsRigidbody()
			{
				return settings.settings.IsRigidbody && null != rigidbody;
			}

			public void ChangeRotation(Vector3 rotationChange)
			{
				settings.DoChangeLock(ref rotationChange);

				settings.settings.ChangeRotation(this, rotationChange);
			}
			public void SetRotation(Vector3 rotation)
			{
				settings.DoSetLock(ref rotation, gameObject);

				settings.settings.SetRotation(this, rotation);
			}

			public void LookAt(Vector3 position, Vector3 worldUp)
			{
				// Turns the world target point into a direction from the object; a zero direction
				// (target at the object's position) leaves the rotation untouched.
				position -= gameObject.transform.position;

				if (Vector3.zero != position)
				{
					if (settings.is2DLookAt)
					{
						// 2D branch keeps current X and Y and only sets Z from the direction on
						// the XY plane; axis locks are not applied here.
						Vector3 angle = gameObject.transform.eulerAngles;
						angle.z = VectorHelper.DirectionToAngle(position, HorizontalPlaneType.XY);
						position = angle;
					}
					else
					{
						// 3D branch converts the direction into Euler angles, then restores locked
						// axes.
						position = Quaternion.LookRotation(position, worldUp).eulerAngles;

						settings.DoSetLock(ref position, gameObject);
					}

					settings.settings.LookAt(this, position, worldUp);
				}
			}
		}
    }
}
