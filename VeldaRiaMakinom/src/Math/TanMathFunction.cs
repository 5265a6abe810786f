using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that gets the tangent of the value.
	/// </summary>
	[EditorSettingInfo("Tan", "The tangent of the value in radians.")]
	public class TanMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Initializes a new instance of type <see cref="TanMathFunction"/>.
		/// </summary>
		public TanMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// Shown as the formula label in the editor.
			return "Tan";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// The input is taken in radians. Near odd multiples of π/2 the result becomes very
			// large.
			return Mathf.Tan(value);
		}
	}
}
