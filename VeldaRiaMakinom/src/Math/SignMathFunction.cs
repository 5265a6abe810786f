using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that finds the sign of the value.
	/// </summary>
	[EditorSettingInfo("Sign", "The sign of the value (i.e. -1 when the value is negative, otherwise 1).")]
	public class SignMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Initializes a new instance of type <see cref="SignMathFunction"/>.
		/// </summary>
		public SignMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// Shown as the formula label in the editor.
			return "Sign";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// Mathf.Sign returns 1 for zero as well as for positive values, so the result is only
			// ever -1 or 1.
			return Mathf.Sign(value);
		}
	}
}
