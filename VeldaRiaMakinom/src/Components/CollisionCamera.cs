using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Keeps a camera in front of colliders between a target and the camera: after the camera is
	/// placed each frame, a line is cast from the target to the camera and the camera is moved to
	/// the first hit, kept a distance away from it. Enable or disable it with the 'Collision
	/// Camera' node.
	/// </summary>
	[AddComponentMenu("Makinom/Collision Camera")]
	public class CollisionCamera : MonoBehaviour
	{
		[Tooltip("The target the camera looks at.\nIf none is set, the player is used.")]
		public Transform target = null;

		[Tooltip("The offset added to the target's position, the line is cast from there.")]
		public Vector3 targetOffset = Vector3.zero;

		[Tooltip("The layers of colliders that block the camera.")]
		public LayerMask layerMask = -1;

		[Tooltip("The distance the camera keeps from a blocking collider.")]
		public float distance = 0.2f;

		protected virtual void LateUpdate()
		{
			Transform useTarget = this.target;
			if(useTarget == null && Maki.Initialized && Maki.Game.Player.GameObject != null)
			{
				useTarget = Maki.Game.Player.GameObject.transform;
			}

			if(useTarget != null)
			{
				Vector3 from = useTarget.position + this.targetOffset;
				RaycastHit hit;
				if(Physics.Linecast(from, this.transform.position, out hit, this.layerMask))
				{
					Vector3 direction = from - this.transform.position;
					// the camera doesn't go past the target
					this.transform.position = hit.distance > this.distance ?
						hit.point + direction.normalized * this.distance : from;
				}
			}
		}
	}
}
