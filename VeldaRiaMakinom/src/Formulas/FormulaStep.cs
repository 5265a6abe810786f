namespace VeldaRia.Makinom.Formulas
{
	/// <summary>
	/// A step of a formula: a value combined with the formula's current result by an operator,
	/// followed by an optional math function on the new result.
	/// E.g. the result 2 and a step 'Multiply' with the value 3 give 6.
	/// </summary>
	public class FormulaStep : BaseData
	{
		[EditorHelp("Operator", "Select how the value is combined with the current result of the formula:", "")]
		public FloatOperator floatOperator = new FloatOperator();

		[EditorSeparator]
		[EditorTitleLabel("Value")]
		public FloatValue<FormulaObjectSelection> value = new FloatValue<FormulaObjectSelection>();

		[EditorHelp("Result Math Function", "Select the math function used on the result after this step, e.g. to round it.", "")]
		[EditorSeparator]
		public MathFunction resultFunction = new MathFunction();

		public FormulaStep()
		{
		}

		/// <summary>
		/// Combines the value with the call's result and stores the new result in the call.
		/// </summary>
		/// <param name="call">The formula call.</param>
		public virtual void Calculate(FormulaCall call)
		{
			call.result = resultFunction.Use(floatOperator.Use(call.result, value.GetValue(call)));
		}

		/// <summary>
		/// Like Calculate, with the value's preview (e.g. in the editor).
		/// </summary>
		/// <param name="call">The formula call.</param>
		public virtual void CalculatePreview(FormulaCall call)
		{
			call.result = resultFunction.Use(floatOperator.Use(call.result, value.GetValuePreview(call)));
		}

		public override string ToString()
		{
			return floatOperator.ToString() + " " + value.ToString() +
				(resultFunction.IsNone ? "" : ", " + resultFunction.ToString());
		}
	}
}
