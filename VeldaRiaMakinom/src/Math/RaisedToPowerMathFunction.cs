using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that raises the value to a power.
	/// </summary>
	[EditorSettingInfo("Raised To Power", "The value raised to a defined power (e.g. x ^ 3).")]
	public class RaisedToPowerMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Defines the power the value will be raised to.
		/// </summary>
		[EditorHelp("Power", "Define the power the value will be raised to.")]
		public float power = 2.0f;

		/// <summary>
		/// Initializes a new instance of type <see cref="RaisedToPowerMathFunction"/>.
		/// </summary>
		public RaisedToPowerMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// The label puts the power after the caret, e.g. "^2" for the default. float.ToString
			// uses the current culture, so the decimal mark may differ between machines.
			return "^" + power.ToString();
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// For example, 3 with power 2 gives 9. A negative value with a fractional power gives
			// NaN, and 0 with a negative power gives infinity.
			return Mathf.Pow(value, power);
		}
	}
}
