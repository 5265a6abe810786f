using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A running color fade: fades to a color (Fade), to a color and back (Flash) or to a color and
	/// back repeatedly until stopped (Blink). Each tick passes the current color to a setter.
	/// </summary>
	public class FadeColor
	{
		private FadeType type = FadeType.Fade;

		/// <summary>
		/// The color before the fade started, used when resetting.
		/// </summary>
		private Color original;

		private Color start;

		private Color end;

		private float duration = 0;

		private float time = 0;

		private Interpolation interpolation;

		private SetColor setColor;

		private Func<float> getDeltaTime;

		private bool inPause = false;

		/// <summary>
		/// Creates a color fade.
		/// </summary>
		/// <param name="type">The fade type, Fade, Flash or Blink; other types set the end color at the first tick.</param>
		/// <param name="original">The color before the fade.</param>
		/// <param name="start">The color the fade starts at.</param>
		/// <param name="end">The color faded to.</param>
		/// <param name="duration">The time in seconds of the fade (Flash and Blink: to the color and back).</param>
		/// <param name="interpolation">The interpolation used, linear if null.</param>
		/// <param name="setColor">Sets the faded color.</param>
		/// <param name="getDeltaTime">Gets the time since the last tick for <see cref="Tick()"/>, the frame's delta time if null.</param>
		/// <param name="inPause">The fade also runs while the game is paused.</param>
		public FadeColor(FadeType type, Color original, Color start, Color end, float duration,
			Interpolation interpolation, SetColor setColor, Func<float> getDeltaTime, bool inPause)
		{
			this.type = type;
			this.original = original;
			this.start = start;
			this.end = end;
			this.duration = duration;
			this.interpolation = interpolation;
			this.setColor = setColor;
			this.getDeltaTime = getDeltaTime;
			this.inPause = inPause;
		}

		/// <summary>
		/// The fade also runs while the game is paused.
		/// </summary>
		public bool InPause
		{
			get { return this.inPause; }
		}

		/// <summary>
		/// Advances the fade by the delta time.
		/// </summary>
		/// <returns>True when the fade is finished.</returns>
		public bool Tick()
		{
			return this.Tick(this.getDeltaTime != null ? this.getDeltaTime() : Time.deltaTime);
		}

		/// <summary>
		/// Advances the fade by a time and sets the current color.
		/// </summary>
		/// <param name="t">The time in seconds since the last tick.</param>
		/// <returns>True when the fade is finished (never for Blink).</returns>
		public bool Tick(float t)
		{
			this.time += t;
			return FadeFloat.Fade(this.type, this.time, this.duration, this.start, this.end, this.Lerp, this.Set);
		}

		/// <summary>
		/// Sets the color back to the color before the fade.
		/// </summary>
		public void Reset()
		{
			this.Set(this.original);
		}

		private Color Lerp(Color from, Color to, float t)
		{
			if(this.interpolation != null)
			{
				t = this.interpolation.Ease(t);
			}
			return new Color(
				from.r + (to.r - from.r) * t,
				from.g + (to.g - from.g) * t,
				from.b + (to.b - from.b) * t,
				from.a + (to.a - from.a) * t);
		}

		private void Set(Color color)
		{
			if(this.setColor != null)
			{
				this.setColor(color);
			}
		}
	}
}
