namespace VeldaRia.Makinom
{
	/// <summary>
	/// The axis of an input key.
	/// </summary>
	[EditorSettingInfo("Input Key Axis", "The axis of an input key.", listName = "Input/Input Key Axis")]
	public class FloatValue_InputKeyAxisType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Select the input key
		/// </summary>
		[EditorHelp("Input Key", "Select the input key.", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// Uses the caller's input ID, not the global one. A null asset is passed on to GetAxis
			// as it is.
			return InputKey.GetAxis(inputKey.StoredAsset, call.InputID);
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// The label is the input key selection.
			return inputKey.ToString();
		}
	}
}
