using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Shakes a transform's local position or rotation for a time. The shake offset of each axis
	/// follows Perlin noise between -intensity and intensity, changing faster with a higher speed.
	/// Other changes of the transform while shaking are kept, and the shake offset is removed at
	/// the end.
	/// </summary>
	[AddComponentMenu("")]
	public class ShakeMoverComponent : BaseMoverComponent
	{
		/// <summary>
		/// The shaken transform, null while no shake runs.
		/// </summary>
		protected Transform target = null;

		protected float time = 0;

		protected float elapsed = 0;

		protected bool shakeRotation = false;

		protected Vector3 intensity = Vector3.zero;

		protected float speed = 0;

		/// <summary>
		/// The shake offset added in the last frame.
		/// </summary>
		protected Vector3 lastOffset = Vector3.zero;

		/// <summary>
		/// The noise start of the axes, so the axes don't shake alike.
		/// </summary>
		protected Vector3 seed = Vector3.zero;

		/// <summary>
		/// Starts shaking a transform; a running shake ends first.
		/// </summary>
		/// <param name="target">The transform.</param>
		/// <param name="time">The time in seconds.</param>
		/// <param name="shakeRotation">Shakes the local rotation (intensity in degrees) instead of
		/// the local position.</param>
		/// <param name="xIntensity">The X-axis intensity, 0 doesn't shake the axis.</param>
		/// <param name="yIntensity">The Y-axis intensity, 0 doesn't shake the axis.</param>
		/// <param name="zIntensity">The Z-axis intensity, 0 doesn't shake the axis.</param>
		/// <param name="speed">The speed of the shake.</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also shakes while the game is paused.</param>
		public virtual void StartShake(Transform target, float time, bool shakeRotation, float xIntensity, float yIntensity, float zIntensity,
			float speed, GetFloat deltaTime, bool inPause)
		{
			this.StopShake();
			this.InitChange(deltaTime, inPause, null);
			if(target != null && time > 0)
			{
				this.target = target;
				this.time = time;
				this.elapsed = 0;
				this.shakeRotation = shakeRotation;
				this.intensity = new Vector3(xIntensity, yIntensity, zIntensity);
				this.speed = speed;
				this.seed = new Vector3(UnityWrapper.Range(0.0f, 100.0f), UnityWrapper.Range(100.0f, 200.0f), UnityWrapper.Range(200.0f, 300.0f));
			}
		}

		protected virtual void LateUpdate()
		{
			if(this.target != null)
			{
				this.elapsed += this.GetDelta();
				if(this.elapsed >= this.time)
				{
					this.StopShake();
				}
				else
				{
					float t = this.elapsed * this.speed;
					this.SetOffset(new Vector3(
						this.intensity.x * (Mathf.PerlinNoise(this.seed.x + t, 0) * 2 - 1),
						this.intensity.y * (Mathf.PerlinNoise(this.seed.y + t, 0) * 2 - 1),
						this.intensity.z * (Mathf.PerlinNoise(this.seed.z + t, 0) * 2 - 1)));
				}
			}
		}

		/// <summary>
		/// Ends the running shake and removes its offset.
		/// </summary>
		protected virtual void StopShake()
		{
			if(this.target != null)
			{
				this.SetOffset(Vector3.zero);
				this.target = null;
			}
		}

		/// <summary>
		/// Replaces the last shake offset with a new one.
		/// </summary>
		protected virtual void SetOffset(Vector3 offset)
		{
			if(this.shakeRotation)
			{
				this.target.localEulerAngles += offset - this.lastOffset;
			}
			else
			{
				this.target.localPosition += offset - this.lastOffset;
			}
			this.lastOffset = offset;
		}
	}
}
