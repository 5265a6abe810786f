using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Places the game's camera at this game object instead of the camera controls: while the
	/// component is enabled it's added to the control handler's camera events, and the most recent
	/// event controls the camera. While controlling, the camera controls are blocked and the camera
	/// gets this object's position and rotation each frame.
	/// </summary>
	[AddComponentMenu("Makinom/Camera Event")]
	public class CameraEvent : MonoBehaviour
	{
		/// <summary>
		/// The event controls the camera.
		/// </summary>
		protected bool eventRunning = false;

		protected virtual void OnEnable()
		{
			if(Maki.Initialized)
			{
				Maki.Control.AddCameraEvent(this);
			}
		}

		protected virtual void OnDisable()
		{
			if(Maki.Initialized)
			{
				Maki.Control.RemoveCameraEvent(this);
			}
			this.EndEvent();
		}

		/// <summary>
		/// Starts controlling the camera and blocks the camera controls.
		/// </summary>
		public virtual void StartEvent()
		{
			if(!this.eventRunning)
			{
				this.eventRunning = true;
				Maki.Control.SetBlockCamera(1, true);
				this.PlaceCamera();
			}
		}

		/// <summary>
		/// Stops controlling the camera and unblocks the camera controls.
		/// </summary>
		public virtual void EndEvent()
		{
			if(this.eventRunning)
			{
				this.eventRunning = false;
				if(Maki.Initialized)
				{
					Maki.Control.SetBlockCamera(-1, true);
				}
			}
		}

		protected virtual void LateUpdate()
		{
			if(this.eventRunning)
			{
				this.PlaceCamera();
			}
		}

		/// <summary>
		/// Gives the game's camera this object's position and rotation.
		/// </summary>
		protected virtual void PlaceCamera()
		{
			Camera camera = Maki.Game.Camera;
			if(camera != null)
			{
				camera.transform.SetPositionAndRotation(this.transform.position, this.transform.rotation);
			}
		}
	}
}
