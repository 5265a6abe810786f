using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that sums up the value and all values until it (as an integer).
	/// </summary>
	[EditorSettingInfo("Sum", "The value (as an integer) will be summed up, i.e. starting from 1 to (including) the value will be added to each other (e.g. 5 will become 1+2+3+4+5=15).")]
	public class SumMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Initializes a new instance of type <see cref="SumMathFunction"/>.
		/// </summary>
		public SumMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// Shown as the formula label in the editor.
			return "Sum";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// The cast drops the fraction toward zero, so 5.9 and 5.1 both become 5.
			int intValue = (int)value;
			// Closed form of 1+2+…+n with no loop, e.g. 5 gives 5*6/2 = 15. A negative n gives
			// n(n+1)/2, e.g. -3 gives 3, and 0 gives 0.
			intValue = (intValue) * (intValue + 1) / 2;

			// The result is always a whole number returned as a float.
			return intValue;
		}
	}
}
