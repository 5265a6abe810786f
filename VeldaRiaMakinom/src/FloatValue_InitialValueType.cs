namespace VeldaRia.Makinom
{
	/// <summary>
	/// The initial value of the formula, 0 if used outside of a formula
	/// </summary>
	[EditorSettingInfo("Initial Value (Formula)", "The initial value of the formula, 0 if used outside of a formula.", listName = "Value/Initial Value (Formula)")]
	public class FloatValue_InitialValueType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// The initial value exists only when this value is evaluated inside a formula.
			FormulaCall formulaCall = call as FormulaCall;
			// Any other caller gets 0.
			return formulaCall != null ? formulaCall.initialValue : 0;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			return "Initial value";
		}
	}
}
