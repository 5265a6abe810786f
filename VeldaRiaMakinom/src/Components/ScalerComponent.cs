using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Fades the local scale of a transform to a scale over several frames. One scaling runs at a
	/// time, a new one replaces it.
	/// </summary>
	[AddComponentMenu("")]
	public class ScalerComponent : BaseMoverComponent
	{
		/// <summary>
		/// The scaled transform, null while no scaling runs.
		/// </summary>
		protected Transform target = null;

		protected Interpolation.Vector3Instance scale = null;

		/// <summary>
		/// Fades the local scale of the transform from its current scale to a scale.
		/// </summary>
		/// <param name="target">The transform that is scaled.</param>
		/// <param name="time">The time in seconds, 0 or less scales at once.</param>
		/// <param name="scale">The local scale at the end.</param>
		/// <param name="interpolation">The interpolation (linear without one).</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also scales while the game is paused.</param>
		public virtual void Scale(Transform target, float time, Vector3 scale, Interpolation interpolation,
			GetFloat deltaTime, bool inPause)
		{
			this.target = null;
			this.InitChange(deltaTime, inPause, null);
			if(target != null)
			{
				this.target = target;
				this.scale = new Interpolation.Vector3Instance(interpolation, target.localScale, scale, time);
				if(time <= 0)
				{
					this.Tick(0);
				}
			}
		}

		protected virtual void Update()
		{
			if(this.target != null)
			{
				this.Tick(this.GetDelta());
			}
		}

		/// <summary>
		/// Scales by one step of the delta time and ends once the time has passed.
		/// </summary>
		protected virtual void Tick(float delta)
		{
			this.target.localScale = this.scale.Tick(delta);
			if(this.scale.Finished)
			{
				this.target = null;
				this.scale = null;
				this.FireFinished();
			}
		}
	}
}
