using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that rounds the value to the nearest integer.
	/// </summary>
	[EditorSettingInfo("Round", "The value rounded to the nearest integer.")]
	public class RoundMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Initializes a new instance of type <see cref="RoundMathFunction"/>.
		/// </summary>
		public RoundMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// Shown as the formula label in the editor.
			return "Round";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// Mathf.Round returns the even neighbour on a tie, so 2.5 gives 2 and 3.5 gives 4.
			return Mathf.Round(value);
		}
	}
}
