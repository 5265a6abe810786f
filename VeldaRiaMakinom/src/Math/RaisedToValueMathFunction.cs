using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that raises a value to the power of the value.
	/// </summary>
	[EditorSettingInfo("Raised To Value", "Raises a defined value to the power ofthe value (e.g. 3 ^ x).")]
	public class RaisedToValueMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Defines the raise value that will be raised to the power of the value.
		/// </summary>
		[EditorHelp("Raise Value", "Define the raise value that will be raised to the power of the value.")]
		public float raiseValue = 2.0f;

		/// <summary>
		/// Initializes a new instance of type <see cref="RaisedToValueMathFunction"/>.
		/// </summary>
		public RaisedToValueMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// The label puts the raise value before the caret, e.g. "2^", which tells it apart
			// from the "^power" label of the power function.
			return raiseValue.ToString() + "^";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// The operands are swapped compared to the power function: the input is the exponent.
			// With the default of 2, an input of 3 gives 8. A negative raise value with a
			// fractional input gives NaN.
			return Mathf.Pow(raiseValue, value);
		}
	}
}
