using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The int value of a layer mask
	/// </summary>
	[EditorSettingInfo("Layer Mask", "The int value of a layer mask.", listName = "Value/Layer Mask")]
	public class FloatValue_LayerMaskType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Select a layer mask
		/// </summary>
		[EditorHelp("Layer Mask", "Select the layers that will be used.\nUses the 'value' property of the layer mask.", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public LayerMask layerMask = ~0;

		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Stored in the settings, so the call is never needed.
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
			// The mask's int bit value becomes a float; the default ~0, with all layers set, gives
			// -1.
			return layerMask.value;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// The label does not show which layers are selected.
			return "LayerMask";
		}
	}
}
