using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The axis of an Unity input.
	/// </summary>
	[EditorSettingInfo("Unity Input Axis", "The axis of an Unity input.", listName = "Input/Unity Input Axis")]
	public class FloatValue_UnityInputAxisType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The name of the input that will be used
		/// </summary>
		[EditorHelp("Input Name", "Define the name of the Unity input that will be used.\nMust match the input's name in the Unity Input Manager.", "")]
		public StringValue<T> unityInputName = new StringValue<T>();
		/// <summary>
		/// Use raw axis (unity input)
		/// </summary>
		[EditorHelp("Use Raw Axis", "Use the raw axis value, without smoothing filtering applied (Input.GetAxisRaw).", "")]
		public bool unityRawAxis = false;

		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Needs the call only if the input name depends on it.
			get
			{
				return unityInputName.NeedsCall;
			}
		}

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// The name must exist in the Unity Input Manager. The name value is resolved in both
			// branches.
			return unityRawAxis ? Input.GetAxisRaw(unityInputName.GetValue(call)) : Input.GetAxis(unityInputName.GetValue(call));
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "RawAxis(Horizontal)".
			return (unityRawAxis ? "RawAxis(" : "Axis(") + unityInputName.ToString() + ")";
		}
	}
}
