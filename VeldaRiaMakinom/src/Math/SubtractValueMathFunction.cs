using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that subtracts the value from a defined value.
	/// </summary>
	[EditorSettingInfo("Subtract Value", "Subtracts the value from a defined value.")]
	public class SubtractValueMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Defines the value that will be subtracted from.
		/// </summary>
		[EditorHelp("Value", "Define the value that will be subtracted from.")]
		public float value = 1.0f;

		/// <summary>
		/// Initializes a new instance of type <see cref="SubtractValueMathFunction"/>.
		/// </summary>
		public SubtractValueMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// The label puts the amount before the minus sign, e.g. "1-", which tells it apart
			// from the "-1" label of the other subtraction.
			return value.ToString() + "-";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// The input is taken from the stored amount. With the default of 1, an input of 5
			// gives -4.
			return this.value - value;
		}
	}
}
