using VeldaRia.Makinom;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The number of content stored in a selected data key
	/// </summary>
	[EditorSettingInfo("Selected Data Count", "The number of content stored in a selected data key.", listName = "List Count/Selected Data Count")]
	public class FloatValue_SelectedDataCountType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The variable to use
		/// </summary>
		public SelectedData<T> selectedData = new SelectedData<T>();

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// The count is resolved by SelectedData for this call.
			return selectedData.GetCount(call);
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// The label is the selection's own text.
			return selectedData.ToString();
		}
	}
}
