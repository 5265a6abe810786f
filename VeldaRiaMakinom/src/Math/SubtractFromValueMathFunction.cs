using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that subtracts a defined value from the value.
	/// </summary>
	[EditorSettingInfo("Subtract From Value", "Subtract a defined value from the value.")]
	public class SubtractFromValueMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Defines the value that will be subtracted.
		/// </summary>
		[EditorHelp("Value", "Define the value that will be subtracted.")]
		public float value = 1.0f;

		/// <summary>
		/// Initializes a new instance of type <see cref="SubtractFromValueMathFunction"/>.
		/// </summary>
		public SubtractFromValueMathFunction()
		{
		}

		/// <summary>
		/// Initializes a new instance of type <see cref="SubtractFromValueMathFunction"/>.
		/// </summary>
		/// <param name="value">The value to subtract.</param>
		public SubtractFromValueMathFunction(float value)
		{
			// Stores the amount that Use takes away from each input.
			this.value = value;
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// The label puts the amount after the minus sign, e.g. "-1".
			return "-" + value.ToString();
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// this.value is the stored field, while value is the input parameter that hides it.
			// With the default of 1, an input of 5 gives 4. Swapping these two would turn this
			// into the Subtract Value function.
			return value - this.value;
		}
	}
}
