using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Where a game object is placed on a target: a child of the target, a position offset and a
	/// rotation offset, and optionally a scale. Mounting also makes the object a child of it.
	/// </summary>
	public class MountSettings : BaseData
	{
		[EditorHelp("Target Child", "Use a child object of the target to place the object.\nIf the child can't be found, the target itself will be used.", "")]
		public ChildObjectSettings childObject = new ChildObjectSettings();

		[EditorHelp("Local Space", "The position offset is used in the local space of the target (child).\nIf disabled, world space is used.\nMounting always uses local space.", "")]
		[EditorSeparator]
		public bool localSpace = true;

		[EditorHelp("Position Offset", "The offset added to the target's position.", "")]
		public Vector3 positionOffset = Vector3.zero;

		[EditorHelp("Rotation Offset", "The offset added to the target's rotation (in the target's local space).", "")]
		public Vector3 rotationOffset = Vector3.zero;

		[EditorHelp("Set Scale", "Set the scale of the object.", "")]
		[EditorSeparator]
		public bool setScale = false;

		[EditorHelp("Scale", "The scale the object will be set to.", "")]
		[EditorCondition("setScale", true)]
		public Vector3 scale = Vector3.one;

		[EditorHelp("Scale After Mount", "The scale is set after mounting, i.e. as local scale relative to the target.\nIf disabled, the scale is set before mounting.", "")]
		[EditorEndCondition]
		public bool scaleAfterMount = false;

		public MountSettings()
		{
		}

		/// <summary>
		/// Mounts the object on the target: it becomes a child of the target (child) and is placed
		/// with the offsets and optionally scaled.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="mountObject">The mounted object.</param>
		public virtual void MountTo(Transform target, Transform mountObject)
		{
			if(target != null && mountObject != null)
			{
				Vector3 position = mountObject.position;
				Vector3 rotation = mountObject.eulerAngles;
				this.GetMountTo(target, ref position, ref rotation);

				if(this.setScale && !this.scaleAfterMount)
				{
					mountObject.localScale = this.scale;
				}
				mountObject.SetParent(this.childObject.GetChild(target));
				mountObject.SetPositionAndRotation(position, Quaternion.Euler(rotation));
				if(this.setScale && this.scaleAfterMount)
				{
					mountObject.localScale = this.scale;
				}
			}
		}

		/// <summary>
		/// The position and rotation of an object mounted on the target (the offsets are in the
		/// local space of the target child).
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="position">The position.</param>
		/// <param name="rotation">The rotation (Euler angles).</param>
		public virtual void GetMountTo(Transform target, ref Vector3 position, ref Vector3 rotation)
		{
			Transform child = this.childObject.GetChild(target);
			if(child != null)
			{
				position = child.TransformPoint(this.positionOffset);
				rotation = (child.rotation * Quaternion.Euler(this.rotationOffset)).eulerAngles;
			}
		}

		/// <summary>
		/// The position and rotation of an object placed at the target without mounting (the
		/// position offset is in local or world space).
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="position">The position.</param>
		/// <param name="rotation">The rotation (Euler angles).</param>
		public virtual void GetPlace(Transform target, ref Vector3 position, ref Vector3 rotation)
		{
			Transform child = this.childObject.GetChild(target);
			if(child != null)
			{
				position = this.localSpace ?
					child.TransformPoint(this.positionOffset) :
					child.position + this.positionOffset;
				rotation = (child.rotation * Quaternion.Euler(this.rotationOffset)).eulerAngles;
			}
		}
	}
}
