namespace VeldaRia.Makinom
{
	/// <summary>
	/// The locally used input ID (e.g. in a schematic or formula called by a schematic).
	/// </summary>
	[EditorSettingInfo("Local Input ID", "The locally used input ID (e.g. in a schematic or formula called by a schematic).", listName = "Input/Local Input ID")]
	public class FloatValue_LocalInputIDType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// Each caller supplies its own input ID, for example a schematic or a formula it
			// called.
			return call.InputID;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Fixed editor label.
			return "Local input ID";
		}
	}
}
