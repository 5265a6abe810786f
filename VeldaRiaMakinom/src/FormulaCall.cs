namespace VeldaRia.Makinom
{
	/// <summary>
	/// The call a formula is calculated in: the user and target (formula objects), the local
	/// variables and selected data, and the formula's initial and current value.
	/// </summary>
	public class FormulaCall : DataCall
	{
		/// <summary>
		/// The initial value the calculation starts with.
		/// </summary>
		public float initialValue = 0;

		/// <summary>
		/// The current value (result) of the calculation.
		/// </summary>
		public float result = 0;

		/// <summary>
		/// Creates a formula call; the result starts with the initial value.
		/// </summary>
		/// <param name="initialValue">The initial value the calculation starts with.</param>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <param name="localVariables">The local variables.</param>
		/// <param name="localSelectedData">The local selected data.</param>
		/// <param name="inputID">The input ID.</param>
		public FormulaCall(float initialValue, object user, object target, VariableHandler localVariables, SelectedDataHandler localSelectedData, int inputID) :
			base(user, target, localVariables, localSelectedData, inputID)
		{
			this.initialValue = initialValue;
			result = initialValue;
		}
	}
}
