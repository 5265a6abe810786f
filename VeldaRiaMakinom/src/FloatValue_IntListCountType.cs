namespace VeldaRia.Makinom
{
	/// <summary>
	/// The number of values in an int variable list
	/// </summary>
	[EditorSettingInfo("Int List Count", "The number of values in an int variable list.", listName = "List Count/Int List Count")]
	public class FloatValue_IntListCountType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The variable to use
		/// </summary>
		public Variable<T> listCount = new Variable<T>();

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// Only the first handler is used, even if the variable selects several.
			VariableHandler handler = listCount.GetFirstHandler(call);
			// Returns 0 when there is no handler or when the handler has no lists.
			return handler != null && handler.HasLists ? handler.Lists.CountInt(listCount.key.GetValue(call)) : 0;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// The label is the variable selection.
			return listCount.ToString();
		}
	}
}
