using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A running float fade: fades to a value (Fade), to a value and back (Flash) or to a value and
	/// back repeatedly until stopped (Blink). Each tick passes the current value to a setter.
	/// </summary>
	public class FadeFloat
	{
		private FadeType type = FadeType.Fade;

		private float start = 0;

		private float end = 0;

		private float duration = 0;

		private float time = 0;

		private Interpolation interpolation;

		private Action<float> setValue;

		private Func<float> getDeltaTime;

		private bool inPause = false;

		/// <summary>
		/// Creates a float fade.
		/// </summary>
		/// <param name="type">The fade type, Fade, Flash or Blink; other types set the end value at the first tick.</param>
		/// <param name="start">The value the fade starts at.</param>
		/// <param name="end">The value faded to.</param>
		/// <param name="duration">The time in seconds of the fade (Flash and Blink: to the value and back).</param>
		/// <param name="interpolation">The interpolation used, linear if null.</param>
		/// <param name="setValue">Sets the faded value.</param>
		/// <param name="getDeltaTime">Gets the time since the last tick, the frame's delta time if null.</param>
		/// <param name="inPause">The fade also runs while the game is paused.</param>
		public FadeFloat(FadeType type, float start, float end, float duration,
			Interpolation interpolation, Action<float> setValue, Func<float> getDeltaTime, bool inPause)
		{
			this.type = type;
			this.start = start;
			this.end = end;
			this.duration = duration;
			this.interpolation = interpolation;
			this.setValue = setValue;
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
		/// Advances the fade by the delta time and sets the current value.
		/// </summary>
		/// <returns>True when the fade is finished (never for Blink).</returns>
		public bool Tick()
		{
			this.time += this.getDeltaTime != null ? this.getDeltaTime() : Time.deltaTime;
			return FadeFloat.Fade(this.type, this.time, this.duration, this.start, this.end, this.Lerp, this.Set);
		}

		/// <summary>
		/// Sets the value of a fade at a time: Fade goes from start to end, Flash to end and back,
		/// Blink to end and back repeatedly; other types set the end value.
		/// </summary>
		/// <returns>True when the fade is finished (never for Blink).</returns>
		internal static bool Fade<T>(FadeType type, float time, float duration, T start, T end,
			Func<T, T, float, T> lerp, Action<T> set)
		{
			if(FadeType.Fade == type)
			{
				if(time >= duration)
				{
					set(end);
					return true;
				}
				set(lerp(start, end, time / duration));
				return false;
			}
			else if(FadeType.Flash == type || FadeType.Blink == type)
			{
				if(duration <= 0)
				{
					set(FadeType.Flash == type ? start : end);
					return true;
				}
				if(FadeType.Flash == type && time >= duration)
				{
					set(start);
					return true;
				}
				float current = FadeType.Blink == type ? Mathf.Repeat(time, duration) : time;
				float half = duration / 2;
				if(current < half)
				{
					set(lerp(start, end, current / half));
				}
				else
				{
					set(lerp(end, start, (current - half) / half));
				}
				return false;
			}
			set(end);
			return true;
		}

		private float Lerp(float from, float to, float t)
		{
			if(this.interpolation != null)
			{
				t = this.interpolation.Ease(t);
			}
			return from + (to - from) * t;
		}

		private void Set(float value)
		{
			if(this.setValue != null)
			{
				this.setValue(value);
			}
		}
	}
}
