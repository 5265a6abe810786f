using UnityEngine;

namespace VeldaRia.Makinom.Math
{
	/// <summary>
	/// Script that gets the root of the value.
	/// </summary>
	[EditorSettingInfo("Root Of Value", "The nth root of the value (e.g. x ^ 1/3).")]
	public class RootOfValueMathFunction : BaseMathFunction
	{
		/// <summary>
		/// Defines the root that will be found for the value.
		/// Use 'Square Root' for a root of 2 for better performance.
		/// </summary>
		[EditorHelp("Root", "Define the root that will be found for the value.\nUse 'Square Root' for a root of 2 for better performance.")]
		public float root = 3.0f;

		/// <summary>
		/// Initializes a new instance of type <see cref="RootOfValueMathFunction"/>.
		/// </summary>
		public RootOfValueMathFunction()
		{
		}

		/// <summary>
		/// Returns a string representation of the mathematical function.
		/// </summary>
		/// <returns>The function expression as a string.</returns>
		public override string ToString()
		{
			// Shown as the formula label, e.g. "Root(3)" for the default root.
			return "Root(" + root.ToString() + ")";
		}

		/// <summary>
		/// Changes the value by using a mathematical operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The changed output value.</returns>
		public override float Use(float value)
		{
			// The root is applied as the exponent 1 / root, e.g. 8 with a root of 3 gives 2. A
			// negative input gives NaN even for odd roots, because 1/3 is not a whole number. A
			// root of 0 makes the exponent infinite.
			return Mathf.Pow(value, 1.0f / root);
		}
	}
}
