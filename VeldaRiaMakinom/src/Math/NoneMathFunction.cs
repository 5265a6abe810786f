using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that does not use any mathematical operation.
	/// </summary>
	[EditorSettingInfo("None", "No math function will be used.", sortIndex = 0)]
	public class NoneMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Initializes a new instance of type <see cref="NoneMathFunction"/>.
		/// </summary>
		public NoneMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// Shown as the formula label for this function in the editor.
			return "None";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// Returns the input unchanged, so choosing this function leaves any value, including
			// NaN or infinity, as it is.
			return value;
		}
	}
}
