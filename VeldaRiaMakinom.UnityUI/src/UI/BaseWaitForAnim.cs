using System.Collections;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Plays a UI's state change animation (e.g. opening or closing) and calls back when it has
	/// finished, or at the latest after a maximum wait time.
	/// </summary>
	public abstract class BaseWaitForAnim
	{
		/// <summary>
		/// The running wait, null while not waiting.
		/// </summary>
		protected Coroutine waitRoutine = null;

		protected string animationName = "";

		/// <summary>
		/// Plays an animation.
		/// </summary>
		/// <param name="animation">The name of the animation (or animator trigger).</param>
		/// <param name="callback">Called when the animation finished, or at once when not waiting; can be null.</param>
		/// <param name="wait">Wait for the animation to finish before calling back.</param>
		/// <param name="maxWaitTime">The maximum time in seconds waited for the animation.</param>
		public virtual void Play(string animation, Notify callback, bool wait, float maxWaitTime)
		{
			this.StopWait();
			this.animationName = animation;
			this.StartAnimation(animation);
			if(wait && callback != null)
			{
				this.waitRoutine = Maki.StartCoroutine(this.Wait(callback, maxWaitTime));
			}
			else if(callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// Stops waiting (the callback isn't called) and resets the animation.
		/// </summary>
		public virtual void Reset()
		{
			this.StopWait();
			this.ResetAnimation();
		}

		/// <summary>
		/// Starts the animation.
		/// </summary>
		/// <param name="animation">The name of the animation (or animator trigger).</param>
		protected abstract void StartAnimation(string animation);

		/// <summary>
		/// Resets the last started animation.
		/// </summary>
		protected abstract void ResetAnimation();

		/// <summary>
		/// True while the last started animation is still running.
		/// </summary>
		protected abstract bool IsPlaying();

		protected virtual void StopWait()
		{
			if(this.waitRoutine != null)
			{
				Maki.StopCoroutine(this.waitRoutine);
				this.waitRoutine = null;
			}
		}

		/// <summary>
		/// Waits a frame for the animation to start, then until it finished or the maximum wait
		/// time has passed (in unscaled time, UIs also animate in pause).
		/// </summary>
		protected virtual IEnumerator Wait(Notify callback, float maxWaitTime)
		{
			float time = 0;
			do
			{
				yield return null;
				time += Time.unscaledDeltaTime;
			}
			while(time < maxWaitTime && this.IsPlaying());
			this.waitRoutine = null;
			callback();
		}
	}
}
