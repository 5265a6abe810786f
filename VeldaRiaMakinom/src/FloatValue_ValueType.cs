namespace VeldaRia.Makinom
{
	/// <summary>
	/// A defined value
	/// </summary>
	[EditorSettingInfo("Value", "A defined value.", listName = "Value/Value")]
	public class FloatValue_ValueType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The value to use
		/// </summary>
		[EditorHelp("Value", "Define the value that will be used.", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public float value = 0;

		/// <summary>
		/// Constructor
		/// </summary>
		public FloatValue_ValueType()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="value">A value</param>
		public FloatValue_ValueType(float value)
		{
			// Allows a fixed value to be built in code.
			this.value = value;
		}

		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Fixed, so the call is never needed.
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
			// Returned as stored.
			return value;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "2.5".
			return value.ToString();
		}
	}
}
