using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that finds the value used as root of a given value.
	/// </summary>
	[EditorSettingInfo("Root By Value", "The value used as root of a defined value (e.g. 3 ^ 1/x).")]
	public class RootByValueMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Defines the root value that will be used.
		/// </summary>
		[EditorHelp("Root Value", "Define the root value that will be used.")]
		public float rootValue = 3.0f;

		/// <summary>
		/// Initializes a new instance of type <see cref="RootByValueMathFunction"/>.
		/// </summary>
		public RootByValueMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// Shown as the formula label; the decimal mark follows the current culture.
			return "RootValue(" + rootValue.ToString() + ")";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// The input is the root taken of rootValue, e.g. 3 with an input of 2 gives 3^0.5 ≈
			// 1.732. An input of 0 makes the exponent infinite, and a negative rootValue with a
			// fractional exponent gives NaN.
			return Mathf.Pow(rootValue, 1.0f / value);
		}
	}
}
