using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Expands a 3D or 2D collider's bounds each frame for a time or until stopped, using
	/// ColliderHelper.Expand (box: size, sphere/circle: radius, capsule: radius and height).
	/// </summary>
	[AddComponentMenu("")]
	public class BoundsMoverComponent : BaseMoverComponent
	{
		protected Collider boundsCollider = null;

		protected Collider2D boundsCollider2D = null;

		/// <summary>
		/// The expansion per step, or per second when using delta time.
		/// </summary>
		protected Vector3 value = Vector3.zero;

		protected bool useDeltaTime = true;

		/// <summary>
		/// The expansion time in seconds, -1 until stopped.
		/// </summary>
		protected float time = 0;

		protected float elapsed = 0;

		protected bool expanding = false;

		/// <summary>
		/// Sets the 3D collider that is expanded and the expansion value.
		/// </summary>
		/// <param name="collider">The collider.</param>
		/// <param name="value">The expansion per step (per second with delta time).</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also expands while the game is paused.</param>
		public virtual void Setup(Collider collider, Vector3 value, GetFloat deltaTime, bool inPause)
		{
			this.InitChange(deltaTime, inPause, null);
			this.boundsCollider = collider;
			this.boundsCollider2D = null;
			this.value = value;
		}

		/// <summary>
		/// Sets the 2D collider that is expanded and the expansion value.
		/// </summary>
		/// <param name="collider">The collider.</param>
		/// <param name="value">The expansion per step (per second with delta time).</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also expands while the game is paused.</param>
		public virtual void Setup2D(Collider2D collider, Vector3 value, GetFloat deltaTime, bool inPause)
		{
			this.InitChange(deltaTime, inPause, null);
			this.boundsCollider = null;
			this.boundsCollider2D = collider;
			this.value = value;
		}

		/// <summary>
		/// Starts expanding the collider set up before.
		/// </summary>
		/// <param name="time">The time in seconds, -1 expands until stopped.</param>
		/// <param name="useDeltaTime">The value is multiplied with the delta time (per second),
		/// otherwise it's added each frame.</param>
		public virtual void StartExpansion(float time, bool useDeltaTime)
		{
			this.time = time;
			this.useDeltaTime = useDeltaTime;
			this.elapsed = 0;
			this.expanding = true;
		}

		/// <summary>
		/// Stops expanding.
		/// </summary>
		public virtual void StopExpansion()
		{
			this.expanding = false;
		}

		protected virtual void Update()
		{
			if(this.expanding && this.CanTick)
			{
				float delta = this.GetDelta();
				// the last step only uses the time that is left
				if(this.time >= 0 && this.elapsed + delta > this.time)
				{
					delta = Mathf.Max(0, this.time - this.elapsed);
				}
				this.elapsed += delta;

				Vector3 change = this.useDeltaTime ? this.value * delta : this.value;
				if(this.boundsCollider != null)
				{
					ColliderHelper.Expand(this.boundsCollider, change);
				}
				else if(this.boundsCollider2D != null)
				{
					ColliderHelper.Expand(this.boundsCollider2D, change);
				}
				else
				{
					this.expanding = false;
				}

				if(this.time >= 0 && this.elapsed >= this.time)
				{
					this.expanding = false;
				}
			}
		}
	}
}
