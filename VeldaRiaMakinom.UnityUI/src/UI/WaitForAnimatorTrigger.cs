using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Plays state change animations of an 'Animator' by setting a trigger parameter; the
	/// animation runs until the animator's current state (layer 0) has played once.
	/// </summary>
	public class WaitForAnimatorTrigger : BaseWaitForAnim
	{
		protected Animator animator;

		public WaitForAnimatorTrigger(Animator animator)
		{
			this.animator = animator;
		}

		protected override void StartAnimation(string animation)
		{
			if(this.animator != null)
			{
				this.animator.SetTrigger(animation);
			}
		}

		protected override void ResetAnimation()
		{
			if(this.animator != null && !string.IsNullOrEmpty(this.animationName))
			{
				this.animator.ResetTrigger(this.animationName);
			}
		}

		protected override bool IsPlaying()
		{
			return this.animator != null && this.animator.isActiveAndEnabled &&
				this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1;
		}
	}
}
