/*
 * Adapts a legacy Animation component to the base wait: starting plays the named clip, resetting
 * stops the last started one, and IsPlaying checks that name, so the base waits until it ends or
 * times out.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Plays state change animations of a legacy 'Animation' component.
	/// </summary>
	public class WaitForAnimation : BaseWaitForAnim
	{
		protected Animation animation;

		public WaitForAnimation(Animation animation)
		{
			this.animation = animation;
		}

		protected override void StartAnimation(string animation)
		{
			if(this.animation != null)
			{
				this.animation.Play(animation);
			}
		}

		protected override void ResetAnimation()
		{
			if(this.animation != null && !string.IsNullOrEmpty(this.animationName))
			{
				this.animation.Stop(this.animationName);
			}
		}

		protected override bool IsPlaying()
		{
			// Without a component this is false, so the base's wait calls back after one frame.
			return this.animation != null && this.animation.IsPlaying(this.animationName);
		}
	}
}
