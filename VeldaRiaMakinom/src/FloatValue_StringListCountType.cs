using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The number of values in a string variable list
	/// </summary>
	[EditorSettingInfo("String List Count", "The number of values in a string variable list.", listName = "List Count/String List Count")]
	public class FloatValue_StringListCountType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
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
			// Only the first handler is read.
			VariableHandler handler = listCount.GetFirstHandler(call);
			// Returns 0 when there is no handler or no lists.
			return handler != null && handler.HasLists ? handler.Lists.CountString(listCount.key.GetValue(call)) : 0;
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
