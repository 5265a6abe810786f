namespace VeldaRia.Makinom
{
	/// <summary>
	/// The current global input ID.
	/// </summary>
	[EditorSettingInfo("Global Input ID", "The current global input ID.", listName = "Input/Global Input ID")]
	public class FloatValue_GlobalInputIDType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Reads the global control state, so the call is not needed.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// Unlike Local Input ID, this ignores call.InputID.
			return Maki.Control.InputID;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			return "Global input ID";
		}
	}
}
