namespace VeldaRia.Makinom
{
    using UnityEngine;

    public static class AnimationHelper
    {
        /// <summary>
        /// Gets the length of the animation state <paramref name="name"/> on <paramref name="animation"/>, taking into account its playback speed.
        /// </summary>
        /// <returns>The state's length divided by its speed, or 0 if the animation or state is not available.</returns>
        public static float GetLength(Animation animation, string name)
        {
            // The empty-name check avoids indexing the animation with an empty name.
            if (animation != null && name != "" && animation[name] != null)
            {
                // A state 2 seconds long at speed 0.5 gives 4 seconds. A speed of 0 gives
                // infinity, and a negative speed gives a negative length.
                return animation[name].length / animation[name].speed;
            }

            return 0;
        }

        /// <summary>
        /// Gets the length of the <see cref="AnimationClip"/> named <paramref name="name"/> on the indicated <see cref="Animator"/>, taking into account the playback speed of the <see cref="Animator"/>.
        /// </summary>
        /// <returns>The clip's length divided by the animator's speed, or 0 if no such clip is found.</returns>
        public static float GetClipLength(Animator animator, string name)
        {
            // Only the first clip whose name matches counts. Animator speed scales it, so a 3
            // second clip at speed 1.5 gives 2 seconds; speed 0 gives infinity.
            if (animator != null && animator.runtimeAnimatorController != null)
            {
                for (int i = 0; i < animator.runtimeAnimatorController.animationClips.Length; i++)
                {
                    if (animator.runtimeAnimatorController.animationClips[i].name == name)
                    {
                        return animator.runtimeAnimatorController.animationClips[i].length / animator.speed;
                    }
                }
            }

            return 0;
        }
    }
}
