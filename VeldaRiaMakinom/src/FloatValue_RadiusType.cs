using System;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The radius of a game object ('Radius' component, NavMesh agent or collider bounds).
	/// </summary>
	[EditorSettingInfo("Radius", "The radius of a game object ('Radius' component, NavMesh agent or collider bounds).", listName = "Game Object/Radius")]
	public class FloatValue_RadiusType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The object used for the radius (e.g. the user or target)
		/// </summary>
		public T usedObject = new T();

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// The object is resolved per call; how a missing object is handled is left to
			// GetRadius.
			return RadiusComponent.GetRadius(usedObject.GetObject(call));
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "Radius(User)".
			return "Radius(" + usedObject.ToString() + ")";
		}
	}
}
