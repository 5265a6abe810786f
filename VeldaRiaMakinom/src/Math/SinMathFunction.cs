using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that gets the sine of the value.
	/// </summary>
	[EditorSettingInfo("Sin", "The sine of the value in radians.")]
	public class SinMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Initializes a new instance of type <see cref="SinMathFunction"/>.
		/// </summary>
		public SinMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// Shown as the formula label in the editor.
			return "Sin";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// The input is taken in radians, e.g. π/2 gives 1. The result always lies between -1
			// and 1.
			return Mathf.Sin(value);
		}
	}
}
