using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The value of a PlayerPrefs int or float variable
	/// </summary>
	[EditorSettingInfo("Player Prefs", "The value of a PlayerPrefs int or float variable.", listName = "Variable/Player Prefs")]
	public class FloatValue_PlayerPrefsType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The name of the PlayerPrefs to be used, e.g. the "key" or name of the PlayerPrefs.
		/// </summary>
		[EditorHelp("PlayerPrefs Key", "The key (name) of the PlayerPrefs that contains the value.", "")]
		[EditorInfo(isVariableField = true)]
		[EditorHide]
		[EditorWidth(true, hideName = true, noHorizontal = true)]
		public string playerPrefsKey = "";
		/// <summary>
		/// Is the variable an int ?
		/// </summary>
		[EditorHelp("Is Int", "The value will be taken from an Integer PlayerPrefs (using GetInt).\nIf disabled, the value will be taken from a Float PlayerPrefs (using GetFloat).", "")]
		public bool isInt = false;

		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Reads only the key field, so the call is not needed.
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
			// Missing keys yield Unity's default of 0. The isInt setting must match how the
			// preference was stored.
			return isInt ? (float)PlayerPrefs.GetInt(playerPrefsKey) : PlayerPrefs.GetFloat(playerPrefsKey);
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// An empty key gives an empty label.
			return playerPrefsKey;
		}
	}
}
