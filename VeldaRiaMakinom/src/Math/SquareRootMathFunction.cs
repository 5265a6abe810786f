using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that gets the square root of the value.
	/// </summary>
	[EditorSettingInfo("Square Root", "The square root of the value.")]
	public class SquareRootMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Initializes a new instance of type <see cref="SquareRootMathFunction"/>.
		/// </summary>
		public SquareRootMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// Shown as the formula label in the editor.
			return "SquareRoot";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// A negative input gives NaN. Cheaper than a power of 0.5 for the same result, e.g. 9
			// gives 3.
			return Mathf.Sqrt(value);
		}
	}
}
