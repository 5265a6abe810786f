using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// An interpolation (easing) used to fade values over time, e.g. linear or ease in/out.
	/// The Create functions start an instance that is ticked toward the target value.
	/// </summary>
	[Serializable]
	public class Interpolation : BaseData
	{
		/// <summary>
		/// The easing curve of an interpolation.
		/// </summary>
		public enum EaseType
		{
			Linear = 0,
			EaseInQuad,
			EaseOutQuad,
			EaseInOutQuad,
			EaseInCubic,
			EaseOutCubic,
			EaseInOutCubic,
			EaseInQuart,
			EaseOutQuart,
			EaseInOutQuart,
			EaseInQuint,
			EaseOutQuint,
			EaseInOutQuint,
			EaseInSine,
			EaseOutSine,
			EaseInOutSine,
			EaseInExpo,
			EaseOutExpo,
			EaseInOutExpo,
			EaseInCirc,
			EaseOutCirc,
			EaseInOutCirc,
			EaseInBack,
			EaseOutBack,
			EaseInOutBack,
			EaseInBounce,
			EaseOutBounce,
			EaseInOutBounce,
			Spring
		}

		[EditorHelp("Interpolation", "Select the interpolation used to change the value over time:\n" +
			"- Linear: The value changes at a constant rate.\n" +
			"- Ease In: The change starts slow and speeds up.\n" +
			"- Ease Out: The change starts fast and slows down.\n" +
			"- Ease In Out: The change starts and ends slow.\n" +
			"Quad, Cubic, Quart, Quint, Sine, Expo and Circ define how strong the easing is, " +
			"Back overshoots, Bounce bounces at the end (or start) and Spring overshoots and settles.", "")]
		public EaseType type = EaseType.Linear;

		public Interpolation()
		{

		}

		/// <summary>
		/// The eased progress of an interpolation.
		/// </summary>
		/// <param name="t">The linear progress, 0 at the start, 1 at the end (clamped).</param>
		/// <returns>The eased progress, 0 at the start, 1 at the end (Back and Spring leave 0 to 1 in between).</returns>
		public float Ease(float t)
		{
			t = Mathf.Clamp01(t);
			switch(this.type)
			{
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseOutQuad: return 1 - (1 - t) * (1 - t);
				case EaseType.EaseInOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
				case EaseType.EaseInCubic: return t * t * t;
				case EaseType.EaseOutCubic: return 1 - Mathf.Pow(1 - t, 3);
				case EaseType.EaseInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
				case EaseType.EaseInQuart: return t * t * t * t;
				case EaseType.EaseOutQuart: return 1 - Mathf.Pow(1 - t, 4);
				case EaseType.EaseInOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 4) / 2;
				case EaseType.EaseInQuint: return t * t * t * t * t;
				case EaseType.EaseOutQuint: return 1 - Mathf.Pow(1 - t, 5);
				case EaseType.EaseInOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 5) / 2;
				case EaseType.EaseInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
				case EaseType.EaseOutSine: return Mathf.Sin(t * Mathf.PI / 2);
				case EaseType.EaseInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
				case EaseType.EaseInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
				case EaseType.EaseOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
				case EaseType.EaseInOutExpo:
					if(t <= 0 || t >= 1)
					{
						return t;
					}
					return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
				case EaseType.EaseInCirc: return 1 - Mathf.Sqrt(1 - t * t);
				case EaseType.EaseOutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
				case EaseType.EaseInOutCirc:
					return t < 0.5f ?
						(1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 :
						(Mathf.Sqrt(1 - Mathf.Pow(-2 * t + 2, 2)) + 1) / 2;
				case EaseType.EaseInBack: return 2.70158f * t * t * t - 1.70158f * t * t;
				case EaseType.EaseOutBack: return 1 + 2.70158f * Mathf.Pow(t - 1, 3) + 1.70158f * Mathf.Pow(t - 1, 2);
				case EaseType.EaseInOutBack:
					float c = 1.70158f * 1.525f;
					return t < 0.5f ?
						(Mathf.Pow(2 * t, 2) * ((c + 1) * 2 * t - c)) / 2 :
						(Mathf.Pow(2 * t - 2, 2) * ((c + 1) * (t * 2 - 2) + c) + 2) / 2;
				case EaseType.EaseInBounce: return 1 - Bounce(1 - t);
				case EaseType.EaseOutBounce: return Bounce(t);
				case EaseType.EaseInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
				case EaseType.Spring:
					return t >= 1 ? 1 : (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1 - t, 2.2f) + t) * (1 + (1.2f * (1 - t)));
			}
			return t;
		}

		private static float Bounce(float t)
		{
			if(t < 1 / 2.75f)
			{
				return 7.5625f * t * t;
			}
			else if(t < 2 / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			else if(t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}

		/// <summary>
		/// Starts interpolating a float value.
		/// </summary>
		/// <param name="start">The start value.</param>
		/// <param name="end">The end value.</param>
		/// <param name="time">The time in seconds the interpolation takes.</param>
		public FloatInstance CreateFloat(float start, float end, float time)
		{
			return new FloatInstance(this, start, end, time);
		}

		/// <summary>
		/// Starts interpolating a Vector2 value.
		/// </summary>
		/// <param name="start">The start value.</param>
		/// <param name="end">The end value.</param>
		/// <param name="time">The time in seconds the interpolation takes.</param>
		public Vector2Instance CreateVector2(Vector2 start, Vector2 end, float time)
		{
			return new Vector2Instance(this, start, end, time);
		}

		/// <summary>
		/// Starts interpolating a Vector3 value.
		/// </summary>
		/// <param name="start">The start value.</param>
		/// <param name="end">The end value.</param>
		/// <param name="time">The time in seconds the interpolation takes.</param>
		public Vector3Instance CreateVector3(Vector3 start, Vector3 end, float time)
		{
			return new Vector3Instance(this, start, end, time);
		}

		public override string ToString()
		{
			return this.type.ToString();
		}


		/*
		============================================================================
		Instances
		============================================================================
		*/
		/// <summary>
		/// The time of a running interpolation.
		/// </summary>
		public abstract class BaseInstance
		{
			protected Interpolation interpolation;

			protected float time = 0;

			protected float duration = 0;

			protected bool finished = false;

			protected BaseInstance(Interpolation interpolation, float duration)
			{
				this.interpolation = interpolation;
				this.duration = duration;
			}

			/// <summary>
			/// True once the time has passed, the last tick returned the end value.
			/// </summary>
			public bool Finished
			{
				get { return this.finished; }
			}

			/// <summary>
			/// Advances the time and gets the eased progress (0 to 1).
			/// </summary>
			protected float Advance(float delta)
			{
				this.time += delta;
				if(this.duration <= 0 || this.time >= this.duration)
				{
					this.time = this.duration;
					this.finished = true;
					return 1;
				}
				float t = this.time / this.duration;
				return this.interpolation != null ? this.interpolation.Ease(t) : t;
			}
		}

		/// <summary>
		/// A running float interpolation.
		/// </summary>
		public class FloatInstance : BaseInstance
		{
			private float start = 0;
			private float end = 0;

			public FloatInstance(Interpolation interpolation, float start, float end, float duration) : base(interpolation, duration)
			{
				this.start = start;
				this.end = end;
			}

			/// <summary>
			/// Advances the interpolation by a time.
			/// </summary>
			/// <param name="delta">The time in seconds since the last tick.</param>
			/// <returns>The current value, the end value once finished.</returns>
			public float Tick(float delta)
			{
				float t = this.Advance(delta);
				return this.finished ? this.end : Mathf.LerpUnclamped(this.start, this.end, t);
			}
		}

		/// <summary>
		/// A running Vector2 interpolation.
		/// </summary>
		public class Vector2Instance : BaseInstance
		{
			private Vector2 start = Vector2.zero;
			private Vector2 end = Vector2.zero;

			public Vector2Instance(Interpolation interpolation, Vector2 start, Vector2 end, float duration) : base(interpolation, duration)
			{
				this.start = start;
				this.end = end;
			}

			/// <summary>
			/// Advances the interpolation by a time.
			/// </summary>
			/// <param name="delta">The time in seconds since the last tick.</param>
			/// <returns>The current value, the end value once finished.</returns>
			public Vector2 Tick(float delta)
			{
				float t = this.Advance(delta);
				return this.finished ? this.end : Vector2.LerpUnclamped(this.start, this.end, t);
			}
		}

		/// <summary>
		/// A running Vector3 interpolation.
		/// </summary>
		public class Vector3Instance : BaseInstance
		{
			private Vector3 start = Vector3.zero;
			private Vector3 end = Vector3.zero;

			public Vector3Instance(Interpolation interpolation, Vector3 start, Vector3 end, float duration) : base(interpolation, duration)
			{
				this.start = start;
				this.end = end;
			}

			/// <summary>
			/// Advances the interpolation by a time.
			/// </summary>
			/// <param name="delta">The time in seconds since the last tick.</param>
			/// <returns>The current value, the end value once finished.</returns>
			public Vector3 Tick(float delta)
			{
				float t = this.Advance(delta);
				return this.finished ? this.end : Vector3.LerpUnclamped(this.start, this.end, t);
			}
		}
	}
}
