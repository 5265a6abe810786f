namespace VeldaRia.Makinom
{
	/// <summary>
	/// The distance between 2 Vector3 values
	/// </summary>
	[EditorSettingInfo("Vector3 Distance", "The distance between 2 Vector3 values.", listName = "Value/Vector3 Distance")]
	public class FloatValue_Vector3DistanceType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The "from" Vector3 value
		/// </summary>
		[EditorTitleLabel("From")]
		public Vector3Value<T> from = new Vector3Value<T>();
		/// <summary>
		/// The "to" Vector3 value
		/// </summary>
		[EditorTitleLabel("To")]
		public Vector3Value<T> to = new Vector3Value<T>();
		/// <summary>
		/// Axes to ignore for distance calculation
		/// </summary>
		[EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
		public AxisBool ignoreDistance = new AxisBool();

		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Needs the call if either end depends on it.
			get
			{
				// Both ends are checked because either one may depend on the call.
				return from.NeedsCall || to.NeedsCall;
			}
		}

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// Enabled ignore axes drop out; for example, ignoring Y between (0,0,0) and (3,5,4)
			// gives 5.
			return VectorHelper.Distance(from.GetValue(call), to.GetValue(call), ignoreDistance);
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "Distance(A, B)".
			return "Distance(" + from.ToString() + ", " + to.ToString() + ")";
		}
	}
}
