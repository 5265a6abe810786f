/*
 * Animation offset and scale factor, each set directly or faded over a duration with an
 * Interpolation. The offset can also be shaken through a UIShakeMover.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public interface IUIAnimation
	{
		Vector2 AnimationOffset { get; set; }
		Vector3 ScaleFactor { get; set; }

		void FadeAnimationOffset( Vector2 offset, Interpolation interpolation, float duration );
		void ShakeAnimationOffset( UIShakeMover shake );
		void FadeScaleFactor( Vector3 scale, Interpolation interpolation, float duration );
	}
}
