using System;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The move speed of a game object
	/// </summary>
	[EditorSettingInfo("Move Speed", "The distance between 2 game objects.", listName = "Game Object/Move Speed")]
	public class FloatValue_MoveSpeedType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The move speed to use
		/// </summary>
		public MoveSpeed<T> moveSpeed = new MoveSpeed<T>();
		/// <summary>
		/// The main object used for speed calculations (e.g. the user or target)
		/// </summary>
		[EditorTitleLabel("Used Object")]
		public T usedObject = new T();

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// The object is resolved per call and handed to MoveSpeed with the call.
			return moveSpeed.GetSpeed(usedObject.GetObject(call), call);
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "MoveSpeed(User, …)".
			return "MoveSpeed(" + usedObject.ToString() + ", " + moveSpeed.ToString() + ")";
		}
	}
}
