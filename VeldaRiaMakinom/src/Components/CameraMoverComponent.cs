using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Fades a camera's position, rotation, field of view and orthographic size to target values
	/// over several frames. The target is either fixed or a camera position used on a target
	/// object, which is followed while the fade runs. One fade runs at a time.
	/// </summary>
	[AddComponentMenu("")]
	public class CameraMoverComponent : BaseMoverComponent
	{
		/// <summary>
		/// The faded camera, null while no fade runs.
		/// </summary>
		protected Camera fadeCamera = null;

		protected Interpolation.FloatInstance progress = null;

		protected Vector3 startPosition = Vector3.zero;

		protected Quaternion startRotation = Quaternion.identity;

		protected float startFieldOfView = 0;

		protected float startOrthographicSize = 0;

		protected Vector3 targetPosition = Vector3.zero;

		protected Quaternion targetRotation = Quaternion.identity;

		protected float targetFieldOfView = 0;

		protected float targetOrthographicSize = 0;

		/// <summary>
		/// The camera position and its target object, when fading to a camera position.
		/// </summary>
		protected CameraPositionAsset cameraPosition = null;

		protected Transform target = null;

		/// <summary>
		/// Fades the camera to a position, rotation, field of view and orthographic size.
		/// </summary>
		/// <param name="position">The position at the end.</param>
		/// <param name="rotation">The rotation at the end.</param>
		/// <param name="fieldOfView">The field of view at the end.</param>
		/// <param name="orthographicSize">The orthographic size at the end.</param>
		/// <param name="camera">The camera.</param>
		/// <param name="interpolation">The interpolation (linear without one).</param>
		/// <param name="time">The time in seconds, 0 or less sets the values at once.</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also fades while the game is paused.</param>
		public virtual void SetTargetData(Vector3 position, Quaternion rotation, float fieldOfView, float orthographicSize,
			Camera camera, Interpolation interpolation, float time, GetFloat deltaTime, bool inPause)
		{
			if(this.Init(camera, interpolation, time, deltaTime, inPause))
			{
				this.targetPosition = position;
				this.targetRotation = rotation;
				this.targetFieldOfView = fieldOfView;
				this.targetOrthographicSize = orthographicSize;
				this.Tick(0);
			}
		}

		/// <summary>
		/// Fades the camera to a camera position used on a target object.
		/// The target values are found again each frame, so the camera follows a moving target.
		/// </summary>
		/// <param name="cameraPosition">The camera position.</param>
		/// <param name="camera">The camera.</param>
		/// <param name="target">The target object of the camera position.</param>
		/// <param name="interpolation">The interpolation (linear without one).</param>
		/// <param name="time">The time in seconds, 0 or less sets the values at once.</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also fades while the game is paused.</param>
		public virtual void SetTargetData(CameraPositionAsset cameraPosition, Camera camera, Transform target,
			Interpolation interpolation, float time, GetFloat deltaTime, bool inPause)
		{
			if(cameraPosition != null && target != null &&
				this.Init(camera, interpolation, time, deltaTime, inPause))
			{
				this.cameraPosition = cameraPosition;
				this.target = target;
				this.Tick(0);
			}
		}

		/// <summary>
		/// Stops the running fade, the camera stays where it is.
		/// </summary>
		public virtual void Stop()
		{
			this.fadeCamera = null;
			this.progress = null;
			this.cameraPosition = null;
			this.target = null;
		}

		protected virtual bool Init(Camera camera, Interpolation interpolation, float time, GetFloat deltaTime, bool inPause)
		{
			this.Stop();
			if(camera != null)
			{
				this.InitChange(deltaTime, inPause, null);
				this.fadeCamera = camera;
				this.startPosition = camera.transform.position;
				this.startRotation = camera.transform.rotation;
				this.startFieldOfView = camera.fieldOfView;
				this.startOrthographicSize = camera.orthographicSize;
				this.progress = new Interpolation.FloatInstance(interpolation, 0, 1, time);
				return true;
			}
			return false;
		}

		protected virtual void LateUpdate()
		{
			if(this.fadeCamera != null)
			{
				this.Tick(this.GetDelta());
			}
		}

		/// <summary>
		/// Fades by one step of the delta time and ends once the time has passed.
		/// </summary>
		protected virtual void Tick(float delta)
		{
			if(this.cameraPosition != null)
			{
				if(this.target == null)
				{
					this.Stop();
					return;
				}
				this.FindTargetData();
			}

			float t = this.progress.Tick(delta);
			Transform cameraTransform = this.fadeCamera.transform;
			cameraTransform.SetPositionAndRotation(
				Vector3.LerpUnclamped(this.startPosition, this.targetPosition, t),
				Quaternion.SlerpUnclamped(this.startRotation, this.targetRotation, t));
			this.fadeCamera.fieldOfView = Mathf.LerpUnclamped(this.startFieldOfView, this.targetFieldOfView, t);
			this.fadeCamera.orthographicSize = Mathf.LerpUnclamped(this.startOrthographicSize, this.targetOrthographicSize, t);

			if(this.progress.Finished)
			{
				this.Stop();
			}
		}

		/// <summary>
		/// Finds where the camera position places the camera: it's used on the camera from its
		/// start values and the result is read as the target.
		/// </summary>
		protected virtual void FindTargetData()
		{
			Transform cameraTransform = this.fadeCamera.transform;
			cameraTransform.SetPositionAndRotation(this.startPosition, this.startRotation);
			this.fadeCamera.fieldOfView = this.startFieldOfView;
			this.fadeCamera.orthographicSize = this.startOrthographicSize;

			this.cameraPosition.Settings.Use(cameraTransform, this.target);

			this.targetPosition = cameraTransform.position;
			this.targetRotation = cameraTransform.rotation;
			this.targetFieldOfView = this.fadeCamera.fieldOfView;
			this.targetOrthographicSize = this.fadeCamera.orthographicSize;
		}
	}
}
