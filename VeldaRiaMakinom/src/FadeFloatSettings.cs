using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Settings for fading a float value: the time, the interpolation and the value faded to. The fade
	/// starts at the current value or a defined start value.
	/// </summary>
	[Serializable]
	public class FadeFloatSettings<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Time (s)", "The time in seconds used to fade.\nFlashing and blinking use half of the time to fade to the value and half of the time to fade back.", "")]
		public FloatValue<T> time = new FloatValue<T>(0.25f);

		[EditorAutoInit]
		public Interpolation interpolation;

		[EditorHelp("From Current", "The fade starts at the current value.\nIf disabled, the fade starts at a defined value.", "")]
		[EditorSeparator]
		public bool fromCurrent = true;

		[EditorHelp("Start Value", "The value the fade starts at.", "")]
		[EditorCondition("fromCurrent", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<T> startValue;

		[EditorHelp("End Value", "The value that will be faded to.", "")]
		public FloatValue<T> endValue = new FloatValue<T>();

		public FadeFloatSettings()
		{

		}

		/// <summary>
		/// Creates a float fade starting at the current (or defined start) value.
		/// </summary>
		/// <param name="type">The fade type (Fade, Flash or Blink).</param>
		/// <param name="current">The current value.</param>
		/// <param name="setValue">Sets the faded value.</param>
		/// <param name="getDeltaTime">Gets the time since the last tick, the frame's delta time if null.</param>
		/// <param name="inPause">The fade also runs while the game is paused.</param>
		/// <param name="call">The call the values are taken from, e.g. a schematic.</param>
		public FadeFloat Create(FadeType type, float current, Action<float> setValue, Func<float> getDeltaTime, bool inPause, IDataCall call)
		{
			return new FadeFloat(type,
				this.fromCurrent || this.startValue == null ? current : this.startValue.GetValue(call),
				this.endValue.GetValue(call),
				this.time.GetValue(call),
				this.interpolation, setValue, getDeltaTime, inPause);
		}

		public override string ToString()
		{
			return this.time.ToString() + "s";
		}
	}
}
